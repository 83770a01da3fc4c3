/*
 * Assigns the attribute sheet's widgets by path. Every lookup except the two black bars starts
 * with CultiveDetail, so renaming that node changes all of them.
 */
using RenterelSDK;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Fills the character attribute sheet: the title bar, the scroll view with its hidden attribute
/// row template (Viewport/UI_Property), and the black bars.
/// </summary>
public class UI_CulDetailNewTempBinder
{
    public static void GetComponents(UI_CulDetailNewTempController window)
    {
        window.Image_TopBg = window.GetComponent<Image>("CultiveDetail/Image_TopBg");
        window.Text_Title = window.GetComponent<TMP_Text>("CultiveDetail/Image_TopBg/Text_Title");
        window.Button_Close = window.GetComponent<Button>("CultiveDetail/Image_TopBg/Button_Close");
        // The list is typed as the RenterelSDK RecycleView.
        window.ScrollView_Tab = window.GetComponent<RecycleView>("CultiveDetail/ScrollView_Tab");
        // These five lookups reach through the list's Viewport into its single UI_Property node,
        // so they bind that one row's widgets. Renaming or moving UI_Property changes every one of
        // them.
        window.Image_AttriIcon = window.GetComponent<Image>("CultiveDetail/ScrollView_Tab/Viewport/UI_Property/Image_AttriIcon");
        window.Text_AttriNumber = window.GetComponent<TMP_Text>("CultiveDetail/ScrollView_Tab/Viewport/UI_Property/Text_AttriNumber");
        window.Text_PropertyName = window.GetComponent<TMP_Text>("CultiveDetail/ScrollView_Tab/Viewport/UI_Property/Text_PropertyName");
        window.Button_Tip = window.GetComponent<Button>("CultiveDetail/ScrollView_Tab/Viewport/UI_Property/Button_Tip");
        window.Text_ChangeNum = window.GetComponent<TMP_Text>("CultiveDetail/ScrollView_Tab/Viewport/UI_Property/Text_ChangeNum");
        // The black bars sit at the window root, outside CultiveDetail.
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
    }
}
