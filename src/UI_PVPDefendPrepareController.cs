
/// <summary>The UI_PVPDefendPrepare window: the fields its binder fills.</summary>
public class UI_PVPDefendPrepareController : UIWindow
{
    protected override void OnInit()
    {
        UI_PVPDefendPrepareBinder.GetComponents(this);
    }
}
