/*
 * Stores on the window one list view and four display components, each found under the window by a
 * slash-separated path; GetComponents has to run before the window uses these fields.
 */
using PhxhSDK;
using TMPro;
using UnityEngine.UI;

/// <summary>Fills the faction introduction window's fields from its view.</summary>
public class UICharacterRegionIntroducePanelBinder
{
    public static void GetComponents(UICharacterRegionIntroducePanelController window)
    {
        // The job list is a RenterelSDK.RecycleView, not a plain Unity scroll view, so the lookup
        // asks for that type.
        window.ScrollView_JobIntro = window.GetComponent<RenterelSDK.RecycleView>("ScrollView_JobIntro");
        window.Image_RegionIcon = window.GetComponent<Image>("Image_RegionIcon");
        window.Text_RegionName = window.GetComponent<TMP_Text>("Text_RegionName");
        window.Text_Introduce = window.GetComponent<TMP_Text>("Text_Introduce");
        window.Text_Effective = window.GetComponent<TMP_Text>("Text_Effective");
    }
}
