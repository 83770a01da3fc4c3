/// <summary>
/// The UIPosterAndSkillInfo window: a unit's poster and skills, opened for a unit id by the screen
/// that names itself with OpenType (the PvP defence setting passes PVP).
/// </summary>
public class UIPosterAndSkillInfoController : UIWindow
{
    public enum OpenType { PVP }
}
