/*
 * Declares the medal editor window's view fields, which UI_MedalEditorShowPanelBinder assigns when
 * the window initialises, and a static Open that asks UIManager to create and show this window by
 * its name constant.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_MedalEditorShowPanel window: the fields its binder fills.</summary>
public class UI_MedalEditorShowPanelController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Button Button_Time;
    public TMP_Text Text_Default;
    public Image Image_DownAndUp_default;
    public Image Image_DownAndUp;
    public PhxhSDK.RecycleView ScrollView_Medal;
    public TMP_Text Text_MedalName;
    public Button Button_MedalInfo;
    public TMP_Text Text_Num;
    public Button Button_Save;

    /// <summary>
    /// Returns UIManager's task for the opened window, so a caller can await it or call Forget.
    /// </summary>
    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MedalEditorShowPanel);

    protected override void OnInit()
    {
        // The binder call is all the setup here; no button is given a handler by this class.
        UI_MedalEditorShowPanelBinder.GetComponents(this);
    }
}
