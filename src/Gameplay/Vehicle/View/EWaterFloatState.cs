/*
 * Int water-float state ids, from None at 0 through Recover at 5.
 */
namespace Gameplay.Vehicle.View
{
    public static class EWaterFloatState
    {
        public const int None = 0;
        public const int Enter = 1;
        public const int InWater = 2;
        public const int Exit = 3;
        public const int OnRoad = 4;
        public const int Recover = 5;
    }
}
