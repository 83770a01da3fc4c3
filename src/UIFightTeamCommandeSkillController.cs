
/// <summary>The UIFightTeamCommandeSkill window: the fields its binder fills.</summary>
public class UIFightTeamCommandeSkillController : UIWindow
{
    protected override void OnInit()
    {
        UIFightTeamCommandeSkillBinder.GetComponents(this);
    }
}
