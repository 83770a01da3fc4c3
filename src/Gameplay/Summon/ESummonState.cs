/*
 * Int summon state ids from None at 0. Numbering is not grouped by kind: Tent is 1 but Tent2 is 5,
 * and MineIdle is 2 but DirMineIdle is 7.
 */
namespace Gameplay.Summon
{
    public static class ESummonState
    {
        public const int None = 0;
        public const int Tent = 1;
        public const int MineIdle = 2;
        public const int WaitRemove = 3;
        public const int MineBoom = 4;
        public const int Tent2 = 5;
        public const int Idle = 6;
        public const int DirMineIdle = 7;
        public const int DirMineBoom = 8;
    }
}
