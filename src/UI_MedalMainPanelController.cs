/*
 * Declares the medal main window's view fields, including a progress bar image and text, one
 * recycle view for tabs with a tab toggle and text, and a second recycle view for medals, all
 * assigned by the binder in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_MedalMainPanel window: the fields its binder fills.</summary>
public class UI_MedalMainPanelController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_ExBG;
    public Image Image_Bg;
    public TMP_Text Text_Progress;
    public Image Image_ExBar;
    public TMP_Text Text_MedalNum;
    public Image Image_MainBg;
    public PhxhSDK.RecycleView ScrollView_Tab;
    public Toggle Toggle_Tab;
    public TMP_Text Text_Tab;
    public PhxhSDK.RecycleView ScrollView_Medal;
    public Image Image_New;
    public Image Image_MedalIcon;
    public TMP_Text Text_MedalName;
    public Image Image_BgLock;
    public Button Button_MedalInfo;

    protected override void OnInit()
    {
        // Nothing is bound to the buttons or the toggle in this class.
        UI_MedalMainPanelBinder.GetComponents(this);
    }
}
