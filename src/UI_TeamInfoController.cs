/*
 * Declares the team info window's view fields and an Open that passes the team mode and originator
 * to the window as one tuple; OnInit only runs the binder, so this class never reads that tuple.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UITeamInfo window: the fields its binder fills.</summary>
public class UI_TeamInfoController : UIWindow
{
    public Button Button_Back;
    public Button Button_Home;
    public TMP_Text Text_GroupNum;
    public TMP_Text Text_Zhihuidian;
    public PhxhSDK.PhxhScrollView ScrollView_Bounds;
    public Button Btn_Image_ArmyIcon;
    public Image Image_ArmyIcon;
    public Button Button_TeamName;
    public Button Btn_Save;
    public Button Btn_SaveCant;
    public TMP_Text Text_Button_TeamName;
    public Slider Slider_LeaderPowerBg;
    public Slider Slider_LeaderPowerBg_Over;
    public Button Button_Zhihuidian;

    /// <summary>
    /// The window data is a value tuple (TeamMode, E_UIOriginator); whoever reads it must match
    /// exactly that boxed tuple type, or a type test on it fails.
    /// </summary>
    public static UniTask<UIWindow> Open(TeamMode mode, E_UIOriginator originator) =>
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UITeamInfo, (mode, originator));

    protected override void OnInit()
    {
        UI_TeamInfoBinder.GetComponents(this);
    }
}
