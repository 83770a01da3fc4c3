
/// <summary>The UIFightTeamCD window: the fields its binder fills.</summary>
public class UIFightTeamCDController : UIWindow
{
    protected override void OnInit()
    {
        UIFightTeamCDBinder.GetComponents(this);
    }
}
