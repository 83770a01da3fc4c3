using System.Collections.Generic;
using Gameplay.Area;
using Gameplay.Character.Skill;
using Gameplay.Skill;
using Gameplay.Unit;
using UnityEngine;

namespace Gameplay.Character.Helper
{
    public static class CharacterSkillHelper
    {
        /// <summary>The runtime action of a known action type; null for an unknown one.</summary>
        public static CharacterSkillAction CreateAction(SkillLogicActionData data) =>
            ESkillActionTypeString.DATA_MAP.ContainsKey(data.actionType) ? new CharacterSkillAction() : null;

        /// <summary>Actions that emit one bullet at a target each.</summary>
        public static bool CheckNeedAddEmitCount(int actionType) =>
            actionType == ESkillActionType.EMIT_BULLET || actionType == ESkillActionType.EMIT_BULLET_SELECT || actionType == ESkillActionType.SPECIAL_EMIT_BULLET_1;

        /// <summary>Actions whose id is an index into the skill's ReferIds.</summary>
        public static bool CheckNeedRebindId(int actionType) =>
            actionType == ESkillActionType.EMIT_BULLET_TO_SELF || actionType == ESkillActionType.EMIT_BULLET_TO_ATTACK_AREA
            || actionType == ESkillActionType.EMIT_SUB_BULLET || actionType == ESkillActionType.CREATE_SUMMON;

        /// <summary>A pause end names by its id the action it waits for: it fires at that action's time.</summary>
        public static void ResetCSA_Pause(List<CharacterSkillAction> actions, ISkillState skill)
        {
            foreach (var action in actions)
            {
                if (action.actionData.actionType != ESkillActionType.PAUSE_END) continue;
                int index = action.actionData.id;
                if (index >= 0 && index < actions.Count) action.triggerTime = actions[index].triggerTime;
            }
        }

        public static void RotateToTargetCell(GameUnit owner) => _Face(owner, AreaManager.instance.GetWorldPosByIndex(owner.controlData.skillCellIndex));

        public static void RotateToTargetEnemy(GameUnit owner, GameUnit target) => _Face(owner, target.transData.pos);

        static void _Face(GameUnit owner, Vector3 pos)
        {
            var dir = pos - owner.transData.pos;
            dir.y = 0;
            if (dir.sqrMagnitude > 0) owner.transData.yaw = Vector3.SignedAngle(Vector3.forward, dir, Vector3.up);
        }

        /// <summary>A marker object with one child on each cell of the area.</summary>
        public static GameObject CreateSkillGroundHighLight(List<int> cellIndexs)
        {
            var root = new GameObject("SkillGroundHighLight");
            foreach (int cell in cellIndexs)
            {
                var mark = new GameObject("Cell" + cell);
                mark.transform.SetParent(root.transform);
                mark.transform.position = AreaManager.instance.GetWorldPosByIndex(cell);
            }
            return root;
        }
    }
}
