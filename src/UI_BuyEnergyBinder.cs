/*
 * Binds the buy-energy window into its controller. It reads a title with a currency text and a
 * close button. A buying detail section has a button bar with a TMP_InputField between min, minus,
 * max and plus buttons. An item area holds now and after count texts. Return and buy buttons with
 * labels are read from the window root, outside Image_BG.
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
public class UI_BuyEnergyBinder
{    
    public static void GetComponents(UI_BuyEnergyController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Text_Title = window.GetComponent<TMP_Text>("Image_BG/Text_Title");
        window.Text_Currency = window.GetComponent<TMP_Text>("Image_BG/Text_Title/Text_Currency");
        window.Button_Close = window.GetComponent<Button>("Image_BG/Button_Close");
        window.Image_DetailBG = window.GetComponent<Image>("Image_BG/BuyingDetail/Image_DetailBG");
        window.Text_Detail = window.GetComponent<TMP_Text>("Image_BG/BuyingDetail/Image_DetailBG/Text_Detail");
        window.Image_BtnBar = window.GetComponent<Image>("Image_BG/BuyingDetail/Image_BtnBar");
        // Despite its Text_ prefix, this field is fetched as a TMP_InputField, so the controller
        // reads it through the input field type.
        window.Text_NumInputField = window.GetComponent<TMP_InputField>("Image_BG/BuyingDetail/Image_BtnBar/Text_NumInputField");
        window.Button_Min = window.GetComponent<Button>("Image_BG/BuyingDetail/Image_BtnBar/Button_Min");
        // The Min and Max buttons each bind their image and label as separate fields besides the
        // button itself, while Minus and Plus bind only the button.
        window.Image_Min = window.GetComponent<Image>("Image_BG/BuyingDetail/Image_BtnBar/Button_Min/Image_Min");
        window.Text_Min = window.GetComponent<TMP_Text>("Image_BG/BuyingDetail/Image_BtnBar/Button_Min/Text_Min");
        window.Button_Minus = window.GetComponent<Button>("Image_BG/BuyingDetail/Image_BtnBar/Button_Minus");
        window.Button_Max = window.GetComponent<Button>("Image_BG/BuyingDetail/Image_BtnBar/Button_Max");
        window.Image_Max = window.GetComponent<Image>("Image_BG/BuyingDetail/Image_BtnBar/Button_Max/Image_Max");
        window.Text_Max = window.GetComponent<TMP_Text>("Image_BG/BuyingDetail/Image_BtnBar/Button_Max/Text_Max");
        window.Button_Plus = window.GetComponent<Button>("Image_BG/BuyingDetail/Image_BtnBar/Button_Plus");
        window.Image_ItemBG = window.GetComponent<Image>("Image_BG/BuyingDetail/Image_ItemBG");
        window.Image_ItemRect = window.GetComponent<Image>("Image_BG/Image_ItemRect");
        // These four come from the GenericItem node inside Image_ItemRect.
        window.Image_MovePoint = window.GetComponent<Image>("Image_BG/Image_ItemRect/GenericItem/Image_MovePoint");
        window.Image_Arrow = window.GetComponent<Image>("Image_BG/Image_ItemRect/GenericItem/Image_Arrow");
        window.Text_NowCount = window.GetComponent<TMP_Text>("Image_BG/Image_ItemRect/GenericItem/Text_NowCount");
        window.Text_AfterCount = window.GetComponent<TMP_Text>("Image_BG/Image_ItemRect/GenericItem/Text_AfterCount");
        window.Button_Return = window.GetComponent<Button>("Button_Return");
        window.Text_Return = window.GetComponent<TMP_Text>("Button_Return/Text_Return");
        window.Button_Buy = window.GetComponent<Button>("Button_Buy");
        window.Text_Buy = window.GetComponent<TMP_Text>("Button_Buy/Text_Buy");
    }
}
