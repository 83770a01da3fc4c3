/*
 * Four battle display values; the default value 0 is None.
 */
namespace Gameplay.LegionPve
{
    public enum E_ChessBattleShow
    {
        None,
        Full,
        Half,
        Dead,
    }
}
