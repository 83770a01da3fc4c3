/*
 * Ground icon kinds, numbered from one, so zero matches neither value.
 */
namespace Gameplay.Area.GroundIcon
{
    public enum EGroundIconType
    {
        Ground = 1,
        Build = 2,
    }
}
