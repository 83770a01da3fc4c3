/*
 * Holds the activity window's widgets, assigned by UI_ActivityBinder when OnInit runs: back and
 * home buttons, a tab list, activity name texts and a next button.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_Activity window: the fields its binder fills.</summary>
public class UI_ActivityController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    /// <summary>
    /// The tab list uses PhxhSDK's RecycleView, not the RenterelSDK type that UIFightInfoTip uses.
    /// </summary>
    public PhxhSDK.RecycleView ScrollView_Tab;
    public Button Button_Normal;
    public TMP_Text Text_ActivityName;
    public TMP_Text Text_ActivityNameSelected;
    public Button Button_Next;

    protected override void OnInit()
    {
        UI_ActivityBinder.GetComponents(this);
    }
}
