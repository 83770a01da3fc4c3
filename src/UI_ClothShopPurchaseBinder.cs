/*
 * Binds the cloth shop purchase window into its controller by path. Under MainNode it reads a
 * middle area with a poster image and Model and Poster buttons, each with a label and a light bar
 * image. It also reads a top back/home bar and a left info block with title, name and introduction
 * texts and an image button. The right side has a clothing card, RMB and coin price buttons, and
 * purchase and already-have buttons. Two black bar images are read from the window root.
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
public class UI_ClothShopPurchaseBinder
{    
    public static void GetComponents(UI_ClothShopPurchaseController window)
    {
        window.Image_Poster = window.GetComponent<Image>("MainNode/Middle/Image_Poster");
        window.Image_ChooseBg = window.GetComponent<Image>("MainNode/Middle/Image_ChooseBg");
        window.Button_Model = window.GetComponent<Button>("MainNode/Middle/Image_ChooseBg/Button_Model");
        window.Text_Model = window.GetComponent<TMP_Text>("MainNode/Middle/Image_ChooseBg/Button_Model/Text_Model");
        // The Model button's bar is Image_LightBar01 and the Poster button's is Image_LightBar, so
        // the two node names differ only by the suffix.
        window.Image_LightBar01 = window.GetComponent<Image>("MainNode/Middle/Image_ChooseBg/Button_Model/Image_LightBar01");
        window.Button_Poster = window.GetComponent<Button>("MainNode/Middle/Image_ChooseBg/Button_Poster");
        window.Text_Poster = window.GetComponent<TMP_Text>("MainNode/Middle/Image_ChooseBg/Button_Poster/Text_Poster");
        window.Image_LightBar = window.GetComponent<Image>("MainNode/Middle/Image_ChooseBg/Button_Poster/Image_LightBar");
        // This back bar sits under MainNode/Top/Button_Back with no Pivot level, unlike the back
        // bars in the activity and battle pass binders.
        window.Button_back = window.GetComponent<Button>("MainNode/Top/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("MainNode/Top/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("MainNode/Top/Button_Back/Button_Home");
        window.Text_Title = window.GetComponent<TMP_Text>("MainNode/Left/ImageInfoBg/Text_Title");
        window.Text_Name = window.GetComponent<TMP_Text>("MainNode/Left/ImageInfoBg/Text_Name");
        window.Text_Introduce = window.GetComponent<TMP_Text>("MainNode/Left/ImageInfoBg/Text_Introduce");
        window.Button_Img = window.GetComponent<Button>("MainNode/Left/Button_Img");
        window.Image_Skin = window.GetComponent<Image>("MainNode/Right/ClothCard/Image_Skin");
        // Text_Time is a child of Image_TimeIcon, so it is nested one level deeper than the skin
        // title and name texts.
        window.Image_TimeIcon = window.GetComponent<Image>("MainNode/Right/ClothCard/Image_TimeIcon");
        window.Text_Time = window.GetComponent<TMP_Text>("MainNode/Right/ClothCard/Image_TimeIcon/Text_Time");
        window.Text_SkinTitle = window.GetComponent<TMP_Text>("MainNode/Right/ClothCard/Text_SkinTitle");
        window.Text_SkinName = window.GetComponent<TMP_Text>("MainNode/Right/ClothCard/Text_SkinName");
        // Each price button binds its background image and price text separately, and the coin
        // button also binds a coin icon.
        window.Button_RMB = window.GetComponent<Button>("MainNode/Right/ImageBtnBg/Button_RMB");
        window.Image_RMBBg = window.GetComponent<Image>("MainNode/Right/ImageBtnBg/Button_RMB/Image_RMBBg");
        window.Text_RMBPrice = window.GetComponent<TMP_Text>("MainNode/Right/ImageBtnBg/Button_RMB/Text_RMBPrice");
        window.Button_Coin = window.GetComponent<Button>("MainNode/Right/ImageBtnBg/Button_Coin");
        window.Image_CoinBg = window.GetComponent<Image>("MainNode/Right/ImageBtnBg/Button_Coin/Image_CoinBg");
        window.Image_Coin = window.GetComponent<Image>("MainNode/Right/ImageBtnBg/Button_Coin/Image_Coin");
        window.Text_CoinPrice = window.GetComponent<TMP_Text>("MainNode/Right/ImageBtnBg/Button_Coin/Text_CoinPrice");
        window.Button_Purchase = window.GetComponent<Button>("MainNode/Right/Button_Purchase");
        window.Button_AlreadyHave = window.GetComponent<Button>("MainNode/Right/Button_AlreadyHave");
        // The two black bars are read from the window root, outside MainNode.
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
    }
}
