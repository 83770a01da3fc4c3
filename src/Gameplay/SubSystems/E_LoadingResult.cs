/*
 * Loading outcomes. Success is 0, the default value; three other outcomes follow it.
 */
namespace Gameplay.SubSystems
{
    public enum E_LoadingResult
    {
        Success,
        ErrorTest,
        GameStartSevNetError,
        DeviceNetError,
    }
}
