/*
 * Effect lifecycle states. Error is first, so a default-initialized value reads as Error.
 */
namespace Gameplay.Effect
{
    public enum EEffectState
    {
        Error,
        Loading,
        Playing,
        Returned,
        Destroied,
    }
}
