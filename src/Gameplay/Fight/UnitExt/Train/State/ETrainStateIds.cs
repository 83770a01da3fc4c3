/*
 * Train state ids kept as int constants rather than an enum, so they work wherever a plain int id
 * is expected; None is zero.
 */
namespace GamePlay.Fight.UnitExt.Train.State
{
    /// <summary>
    /// 火车状态常量
    /// </summary>
    public static class ETrainStateIds
    {
        public const int None = 0;
        public const int Ready = 1;
        public const int Move = 2;
        public const int Stop = 3;
        public const int Arrived = 4;
    }
}
