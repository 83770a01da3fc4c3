/*
 * Decides whether the owning unit's configured skill can be released now, checking targets
 * according to the skill's target type. OnStart finds the owner from the shared battle info and
 * caches the skill handle that matches the character's configured skill id. Before each check,
 * OnUpdate clears the SkillManager casting record if it has gone stale. It returns Success only
 * when the release check passes, and Failure when there is no handle, no target, or an unhandled
 * type.
 */
using Gameplay.Unit;
using UnityEngine;
using Gameplay.Skill;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using RenterelSDK;
using Gameplay;
using Gameplay.Character;
using cfg.SkillCfg;
using Gameplay.Character.Component;

public class BT_CanCastSpell : Conditional
{
    public SharedBattleInfo BattleInfo;
    public int SpellIndex;

    /// <summary>
    /// -1 means no cell has been chosen, and the Cell and TracePoint checks fail while it holds
    /// that value.
    /// </summary>
    public int TargetPosition = -1;

    private GameUnit owner;

    /// <summary>
    /// Stays null when the owner is not a UnitCharacter or its skill id is not a key in handleDict,
    /// so every OnUpdate then fails.
    /// </summary>
    private SkillHandle skillHandle;
    
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        UnitSkillManager tempUnitSkillManager = SkillManager.instance.GetUnitSkillManager(owner);
        if (owner is UnitCharacter character)
        {
            var skillId = character.runtimeData.configData.skillId;
            tempUnitSkillManager.handleDict.TryGetValue(skillId, out skillHandle);
        }
    }

    public override TaskStatus OnUpdate()
    {
        CheckCastingGameUnit();
        if(skillHandle == null)
            return TaskStatus.Failure;

        // The configured target type decides which release check applies.
        switch (skillHandle.runtimeData.configData.TargetType)
        {
            case ETargetType.NoneTarget:
                // A skill with no target needs only its own canRelease flag.
                return skillHandle.canRelease ? TaskStatus.Success : TaskStatus.Failure;
            case ETargetType.Cell:
            {
                if (TargetPosition == -1)
                    return TaskStatus.Failure;
                return Singlenton<AISkillCheck>.Instance.SkillToCellCanRelease(skillHandle, TargetPosition)
                    ? TaskStatus.Success : TaskStatus.Failure;
            }
            case ETargetType.SingleEnemy:
            {
                // Uses the enemy held in the skill owner's control data, not BattleInfo.targetID.
                GameUnit target = skillHandle.owner.controlData.targetEnemy;
                return (target != null && Singlenton<AISkillCheck>.Instance.SkillToTargetCanRelease(skillHandle, target))
                    ? TaskStatus.Success : TaskStatus.Failure;
            }
            case ETargetType.FriendHP:
                // The search radius is ReleaseArea scaled by the owner's release distance scale,
                // then cut to an int at the call below; for example, area 3 with scale 1.5 gives
                // 4.5, which is searched as 4.
                var friHPRange = skillHandle.runtimeData.configData.ReleaseArea * (float)skillHandle.owner.fightData
                    .skillReleaseDistanceScale;
                var friend = AIUtils.FindNearestFriend(owner, (int)friHPRange,cfg.CharacterCfg.Ejob.Player);
                return (friend != null && Singlenton<AISkillCheck>.Instance.SkillToTargetCanRelease(skillHandle, friend))
                    ? TaskStatus.Success : TaskStatus.Failure;
            
            case ETargetType.PlayerHP:
                var playerHpRange = skillHandle.runtimeData.configData.ReleaseArea * (float)skillHandle.owner.fightData
                    .skillReleaseDistanceScale;
                // Uses the same radius formula as FriendHP, but looks for the nearest Player-job
                // target instead of a friend.
                var target2 = AIUtils.FindNearestTarget(owner,(int)playerHpRange,cfg.CharacterCfg.Ejob.Player);
                return (target2 != null && Singlenton<AISkillCheck>.Instance.SkillToTargetCanRelease(skillHandle, target2))
                    ? TaskStatus.Success : TaskStatus.Failure;
            
            // TracePoint runs the same cell check as Cell.
            case ETargetType.TracePoint:
            {
                if (TargetPosition == -1)
                    return TaskStatus.Failure;
                return Singlenton<AISkillCheck>.Instance.SkillToCellCanRelease(skillHandle, TargetPosition)
                    ? TaskStatus.Success : TaskStatus.Failure;
            }
            default:
                break;
        }

        return TaskStatus.Failure;
    }


    /// <summary>
    /// Runs before each check so that the shared SkillManager record never points at a unit that
    /// has finished skilling; BT_HasPower and BT_IsCastingSpell do the same clearing.
    /// </summary>
    private void CheckCastingGameUnit()
    {
        //检查当前正在施法的GameUnit，如果已经不再施法，则将记录设置为空
        if (SkillManager.instance.inSkillingUnitAI != null && !SkillManager.instance.inSkillingUnitAI.statusData.isInSkilling)
        {
            SkillManager.instance.inSkillingUnitAI = null;
        }
    }
}
