using UnityEngine.UI;

/// <summary>The UIFightTeam window: the fields its binder fills.</summary>
public class UIFightTeamController : UIWindow
{
    public Image Image_SkillsBg;

    protected override void OnInit()
    {
        UIFightTeamBinder.GetComponents(this);
    }
}
