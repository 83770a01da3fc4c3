/*
 * Battery state ids reuse EUpState's names with other values: RaiseWeapon is 6 here but 4 there.
 */
namespace Gameplay.Vehicle
{
    public static class EBatteryState
    {
        public const int None = 0;
        public const int Idle = 1;
        public const int Shoot = 2;
        public const int Reload = 3;
        public const int Destroyed = 4;
        public const int AttackEnd = 5;
        public const int RaiseWeapon = 6;
    }
}
