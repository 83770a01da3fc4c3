/*
 * Binds the credit point exchange panel into its controller. It reads a Slider with decrease and
 * add buttons and two number texts, count and consume texts, and an exchange button from MidNode.
 * It also reads a close button and a title from BgNode.
 */
using UnityEngine;
using SRF;
using UnityEngine.UI;
using DG.Tweening;
using HotFix;
using MH;
using Sirenix.OdinInspector;
using UnityEngine.Rendering;
using UnityEngine.Extension;
using MG;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using PhxhSDK;
public class UI_CreditPointExchangePanelBinder
{    
    public static void GetComponents(UI_CreditPointExchangePanelController window)
    {
        window.Button_Decrease = window.GetComponent<Button>("UI_CreditPointExchangeNode/MidNode/Slider/Button_Decrease");
        window.Button_Add = window.GetComponent<Button>("UI_CreditPointExchangeNode/MidNode/Slider/Button_Add");
        // Left_Num reads Text_Num2 and Right_Num reads Text_Num1, the same crossed pairing as the
        // battle pass buy-level slider.
        window.Left_Num = window.GetComponent<TMP_Text>("UI_CreditPointExchangeNode/MidNode/Slider/Text_Num2");
        window.Right_Num = window.GetComponent<TMP_Text>("UI_CreditPointExchangeNode/MidNode/Slider/Text_Num1");
        window.Text_num = window.GetComponent<TMP_Text>("UI_CreditPointExchangeNode/MidNode/Text_num");
        window.Text_consume = window.GetComponent<TMP_Text>("UI_CreditPointExchangeNode/MidNode/Text_consume");
        // Slider_Bar is the Slider node that contains the decrease and add buttons and the two
        // number texts bound above.
        window.Slider_Bar = window.GetComponent<Slider>("UI_CreditPointExchangeNode/MidNode/Slider");
        window.Button_Close = window.GetComponent<Button>("BgNode/Button_Close");
        window.Text_Title = window.GetComponent<TMP_Text>("BgNode/Text_Title");
        window.Button_ExchangeBtn = window.GetComponent<Button>("UI_CreditPointExchangeNode/MidNode/Button_ExchangeBtn");
    }
}
