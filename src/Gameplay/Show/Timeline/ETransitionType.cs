/*
 * Two transition colors: White is 0 and Black is 1.
 */
namespace Gameplay.Show.Timeline
{
    public enum ETransitionType
    {
        White,
        Black,
    }
}
