/*
 * Binds the battle pass purchase window into its controller. It reads a background and back/home
 * buttons. It then reads a normal side and an advanced side, each with a PhxhScrollView reward
 * list, a purchase button with label, and an end-time text. Most fields come from GetComponent
 * lookups, while the last two use FindObj on the end-time containers.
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
public class UI_BattlePassPurchaseBinder
{    
    public static void GetComponents(UI_BattlePassPurchaseController window)
    {
        window.Image_BG = window.GetComponent<Image>("BattlePurchase/Main/Image_BGMask/Image_BG");
        window.Button_Back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.ScrollView_NormalRewardList = window.GetComponent<PhxhScrollView>("BattlePurchase/Main/Left/ScrollView_NormalRewardList");
        window.ScrollView_AdvancedRewardList = window.GetComponent<PhxhScrollView>("BattlePurchase/Main/Right/ScrollView_AdvancedRewardList");
        window.Button_NormalPurchase = window.GetComponent<Button>("BattlePurchase/Main/Left/Button_NormalPurchase");
        window.Text_NormalPurchase = window.GetComponent<TMP_Text>("BattlePurchase/Main/Left/Button_NormalPurchase/Text (TMP)");
        window.Button_AdvancedPurchase = window.GetComponent<Button>("BattlePurchase/Main/Right/Button_AdvancedPurchase");
        window.Text_AdvancedPurchase = window.GetComponent<TMP_Text>("BattlePurchase/Main/Right/Button_AdvancedPurchase/Text (TMP)");
        window.Text_LeftEndTime = window.GetComponent<TMP_Text>("BattlePurchase/Main/Left/Image_NormalEndTime/Text_EndTime");
        // Text_RightEndTime reads a node named Text_EndTitle, while the left side's text node is
        // Text_EndTime.
        window.Text_RightEndTime = window.GetComponent<TMP_Text>("BattlePurchase/Main/Right/Image_AdvanceEndTime/Text_EndTitle");
        // LeftEndTime and RightEndTime use FindObj on the parent Image_NormalEndTime and
        // Image_AdvanceEndTime nodes instead of asking for a component. The text children of those
        // nodes are bound just above.
        window.LeftEndTime = window.FindObj("BattlePurchase/Main/Left/Image_NormalEndTime");
        window.RightEndTime = window.FindObj("BattlePurchase/Main/Right/Image_AdvanceEndTime");
    }
}
