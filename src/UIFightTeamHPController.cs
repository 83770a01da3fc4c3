
/// <summary>The UIFightTeamHP window: the fields its binder fills.</summary>
public class UIFightTeamHPController : UIWindow
{
    protected override void OnInit()
    {
        UIFightTeamHPBinder.GetComponents(this);
    }
}
