/*
 * Two transition phases: Enter is 0 and Exit is 1.
 */
namespace Gameplay.Show.Timeline
{
    public enum ETransitionActionType
    {
        Enter,
        Exit,
    }
}
