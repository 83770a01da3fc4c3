/*
 * Distinguishes panel mode from battle mode, with Panel as the zero default.
 */
namespace GamePlay.UI.Common
{
    public enum ModeType
    {
        Panel = 0,
        Battle = 1,
    }
}
