/*
 * Behavior tree action that makes the owner cast its character's base skill, the config skillId,
 * at a cell chosen by the skill's target type. OnStart finds the owner and the matching
 * SkillHandle in its unit skill manager. OnUpdate picks the cell from TargetPos, the owner's own
 * cell, the owner's current enemy, or the nearest friend or enemy in range. It then marks the
 * owner as the AI caster and uses the skill, and it fails without casting when any of these is
 * missing.
 */
using BehaviorDesigner.Runtime.Tasks;
using cfg.SkillCfg;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.Skill;
using Gameplay.Unit;
using Gameplay.AI;

public class BT_CastSpell : Action 
{
    public SharedBattleInfo BattleInfo;
    public int SpellIndex;
    public int TargetPos;
    private GameUnit owner;
    private SkillHandle skillHandle;
    private int realPos;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(this.BattleInfo.Value.ownerID);
        var usm = SkillManager.instance.GetUnitSkillManager(owner);
        
        // Only character units carry a base skill id; for other units no handle is looked up here.
        UnitCharacter unitCharacter = owner as UnitCharacter;
        if (unitCharacter == null)
        {
            return;
        }
        int baseSkillId = unitCharacter.runtimeData.configData.skillId;
        // TryGetValue writes null into skillHandle when the manager has no handle for that id, so
        // OnUpdate then fails.
        usm.handleDict.TryGetValue(baseSkillId, out skillHandle);
    }

    public override TaskStatus OnUpdate()
    {
        // 没有技能
        if (skillHandle == null)
        {
            return TaskStatus.Failure;
        }
        
        switch (skillHandle.runtimeData.configData.TargetType)
        {
            case ETargetType.Default:   // 对自己释放
                // The cast goes to the owner's own cell, yet a TargetPos of -1 still makes this
                // case fail.
                if (TargetPos == -1)
                {
                    return TaskStatus.Failure;
                }
                realPos = owner.transData.cellIndex;
                DebugUtil.LogG($"{owner.GetID()}对自己释放技能", "OnUpdate");
                break;
            case ETargetType.Designated:    // 对指定格子释放
                if (TargetPos == -1)
                {
                    return TaskStatus.Failure;
                }
                realPos = TargetPos;
                DebugUtil.LogG($"{owner.GetID()}对{TargetPos}任意格子释放技能", "OnUpdate");
                break;
            case ETargetType.AssignObject:    // 对指定目标释放
                // Takes the enemy held in the skill owner's control data, not the tree's shared
                // targetID.
                GameUnit designatedTarget = skillHandle.owner.controlData.targetEnemy;
                if(designatedTarget == null)
                {
                    return TaskStatus.Failure;
                }
                realPos = designatedTarget.transData.cellIndex;
                DebugUtil.LogG($"{owner.GetID()}对{designatedTarget.GetID()}释放技能", "OnUpdate");
                break;
            case ETargetType.FriendlyUnitsInRange:  // 对范围内随机友军释放
                // The search radius is the configured release area times the caster's
                // release-distance scale, truncated by the int cast: area 3 with scale 1.5 gives
                // 4.5, searched as 4.
                float friendlyRange = skillHandle.runtimeData.configData.ReleaseArea * skillHandle.owner.fightData.skillReleaseDistanceScale;
                GameUnit nearestFriend = AIUtils.FindNearestFriend(this.owner, (int)friendlyRange, cfg.CharacterCfg.Ejob.Monster);
                if(nearestFriend == null)
                {
                    return TaskStatus.Failure;
                }
                realPos = nearestFriend.transData.cellIndex;
                DebugUtil.LogG($"{owner.GetID()}对{nearestFriend.GetID()}友军释放技能", "OnUpdate");
                break;
            case ETargetType.EnemyUnitsInRange: // 对范围内随机敌军释放
                float enemyRange = skillHandle.runtimeData.configData.ReleaseArea * skillHandle.owner.fightData.skillReleaseDistanceScale;
                // Enemies are searched among units of the Player job, while friends above are
                // searched among the Monster job.
                GameUnit nearestTarget = AIUtils.FindNearestTarget(this.owner, (int)enemyRange, cfg.CharacterCfg.Ejob.Player);
                if(nearestTarget == null)
                {
                    return TaskStatus.Failure;
                }
                realPos = nearestTarget.transData.cellIndex;
                DebugUtil.LogG($"{owner.GetID()}对{nearestTarget.GetID()}敌军释放技能", "OnUpdate");
                break;
            case ETargetType.EmptyGridInRange:  // 对空白格子释放
                if (TargetPos == -1)
                {
                    return TaskStatus.Failure;
                }
                realPos = TargetPos;
                DebugUtil.LogG($"{owner.GetID()}对{TargetPos}空白格子释放技能", "OnUpdate");
                break;
        }
        
        // A target type not listed in the switch leaves realPos as an earlier update set it, or 0
        // before any update. The owner is stored on SkillManager as the AI caster before the skill
        // is used.
        SkillManager.instance.inSkillingUnitAI = this.owner;
        skillHandle.Use(realPos);
        return TaskStatus.Success;
    }
}
