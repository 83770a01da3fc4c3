/// <summary>
/// Fills seven widget fields of a UI_DailyBonusController through the window's GetComponent, using
/// node paths under ImageBG whose last segment matches each field name.
/// </summary>
public class UI_DailyBonusBinder
{
    public static void GetComponents(UI_DailyBonusController window)
    {
        window.Image_Title = window.GetComponent<UnityEngine.UI.Image>("ImageBG/Image_Title");
        window.Text_DailyBonus = window.GetComponent<TMPro.TMP_Text>("ImageBG/Image_Title/Text_DailyBonus");
        window.Image_S = window.GetComponent<UnityEngine.UI.Image>("ImageBG/Image_Title/Image_S");
        // The only lookup in this method whose type is PhxhSDK.PhxhScrollView rather than a
        // UnityEngine or TMPro type. The component on that node must be of this type.
        window.ScrollView_Reward = window.GetComponent<PhxhSDK.PhxhScrollView>("ImageBG/Reward/ScrollView_Reward");
        window.Image_Poster = window.GetComponent<UnityEngine.UI.Image>("ImageBG/Image_Poster");
        window.Image_TalkBG = window.GetComponent<UnityEngine.UI.Image>("ImageBG/Image_Poster/Image_TalkBG");
        window.Text_Talk = window.GetComponent<TMPro.TMP_Text>("ImageBG/Image_Poster/Image_TalkBG/Text_Talk");
    }
}
