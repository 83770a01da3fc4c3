/*
 * Three guide progress states, visible only inside this assembly; the default is Idle.
 */
namespace Gameplay.Guide
{
    internal enum E_GuideState
    {
        Idle,
        Guiding,
        Complete,
    }
}
