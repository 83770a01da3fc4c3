/*
 * Binds the battle pass buy-level panel into its controller. It reads a close button, upgrade and
 * consume texts with a consume icon, and a RecycleView list on the right. It also reads a Slider
 * with decrease and add buttons and two number texts, plus confirm and not-confirm buttons.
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
public class UI_BattlePassBuyLevelPanelBinder
{    
    public static void GetComponents(UI_BattlePassBuyLevelPanelController window)
    {
        window.Button_Close = window.GetComponent<Button>("BgRoot/Button_Close");
        window.Text_upgrade = window.GetComponent<TMP_Text>("ImageBg/Left/Text_upgrade");
        window.Icon_consume = window.GetComponent<Image>("ImageBg/Left/Text_consume/Icon_consume");
        window.Text_consume2 = window.GetComponent<TMP_Text>("ImageBg/Left/Text_consume/Text_consume2");
        // ScrollView_RewardList reads the node ScrollView_Exchange and is fetched as a
        // RecycleView.
        window.ScrollView_RewardList = window.GetComponent<RecycleView>("ImageBg/Right/ScrollView_Exchange");
        window.Slider = window.GetComponent<Slider>("ImageBg/Slider");
        // Text_Left reads Text_Num2 and Text_Right reads Text_Num1, so the node numbering is
        // crossed relative to the fields.
        window.Text_Left = window.GetComponent<TMP_Text>("ImageBg/Slider/Text_Num2");
        window.Text_Right = window.GetComponent<TMP_Text>("ImageBg/Slider/Text_Num1");
        window.Button_Decrease = window.GetComponent<Button>("ImageBg/Slider/Button_Decrease");
        window.Button_Add = window.GetComponent<Button>("ImageBg/Slider/Button_Add");
        window.Text_upgrade3 = window.GetComponent<TMP_Text>("ImageBg/upgrad/Text_upgrade3");
        window.Button_Confirm = window.GetComponent<Button>("ImageBg/Button_Confirm");
        window.Button_NotConfirm = window.GetComponent<Button>("ImageBg/Button_NotConfirm");
    }
}
