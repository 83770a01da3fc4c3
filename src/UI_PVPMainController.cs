using Cysharp.Threading.Tasks;

/// <summary>The UI_PVPMain window: the fields its binder fills.</summary>
public class UI_PVPMainController : UIWindow
{
    /// <summary>Set while the player goes from the PVP screen to set up the defence team.</summary>
    public static bool IsEnteringDefense;
    /// <summary>Asks the PVP screen to show the low-power tip.</summary>
    public static bool IsShowLowTip;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_PVPMain);

    protected override void OnInit()
    {
        UI_PVPMainBinder.GetComponents(this);
    }
}
