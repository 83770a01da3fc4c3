/*
 * Copies six view components of the settle window into its controller's fields, each found by its
 * node path; every node but the first sits under Image_WinBG.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RenterelSDK;

/// <summary>The settle screen: the win banner and the reward list with its continue button.</summary>
public class UI_GetItemSettleBinder
{
    public static void GetComponents(UI_GetItemSettleController window)
    {
        window.Image_WinBG = window.GetComponent<Image>("Image_WinBG");
        window.Image_BG = window.GetComponent<Image>("Image_WinBG/Image_BG");
        window.Text_GetReward = window.GetComponent<TMP_Text>("Image_WinBG/Text_GetReward");
        window.ScrollView_Reward = window.GetComponent<RenterelScrollView>("Image_WinBG/ScrollView_Reward");
        window.Button_Continue = window.GetComponent<Button>("Image_WinBG/Button_Continue");
        // The continue label sits one level deeper, under its button's node.
        window.Text_Continue = window.GetComponent<TMP_Text>("Image_WinBG/Button_Continue/Text_Continue");
    }
}
