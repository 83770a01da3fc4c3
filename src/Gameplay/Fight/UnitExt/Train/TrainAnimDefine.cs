/*
 * Train animation state names; Idle and Stop share the same "empty" state, and only Move differs.
 */
namespace GamePlay.Fight.UnitExt.Train
{
    /// <summary>
    /// 火车动画状态名字
    /// </summary>
    public static class TrainAnimDefine
    {
        public const string Idle = "empty";
        public const string Move = "move";
        public const string Stop = "empty";
    }
}
