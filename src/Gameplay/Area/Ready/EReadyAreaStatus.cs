/*
 * Three ready-area modes; Both is its own value and is not a combination of flags.
 */
namespace Gameplay.Area.Ready
{
    public enum EReadyAreaStatus
    {
        FromMap = 0,
        AroundVehicle = 1,
        Both = 2,
    }
}
