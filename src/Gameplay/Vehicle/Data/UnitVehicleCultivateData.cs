/*
 * Serializable per-vehicle record holding a config id, part config ids, one positive skill id and
 * level, and skill modifier ids.
 */
using System;
using System.Collections.Generic;
using GameWrapper;

namespace Gameplay.Vehicle.Data
{
    [Serializable]
     public class UnitVehicleCultivateData
    {
        public int configId = 0; //战车配置id 可能会更换模型
        public List<int> partIds = new List<int>(); //部件ids 配置id

        public int positiveSkillId = 0;
        public int positiveSkillLevel = 0; //技能等级
        public List<int> modifyIds = new List<int>();// 技能修饰器id  兼容强化
    }
}
