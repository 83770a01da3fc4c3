/*
 * Fight outcome grades plus Unknown. The default value 0 is Victory, not Unknown.
 */
namespace Gameplay.LegionPve
{
    public enum E_LegionPveFightResult
    {
        Victory,
        Advantage,
        Almost,
        Losses,
        AllDead,
        Unknown,
    }
}
