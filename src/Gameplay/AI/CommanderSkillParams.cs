using System.Collections.Generic;

namespace Gameplay.AI
{
    /// <summary>
    /// 指挥官技能参数
    /// </summary>
    public class CommanderSkillParams
    {
        /// <summary>
        /// 单个格子索引
        /// </summary>
        public int CellIndex { get; set; } = -1;

        /// <summary>
        /// 多个格子索引列表
        /// </summary>
        public List<int> CellIndices { get; set; } = new List<int>();
    }
}
