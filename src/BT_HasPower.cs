/*
 * Succeeds when the owner's configured skill reports canRelease, with no target check. OnStart
 * finds the owner and caches the handle for the character's skillId. OnUpdate clears a stale
 * shared casting record first, then fails if no handle was cached.
 */
using Gameplay.Unit;
using Gameplay.Skill;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using RenterelSDK;
using Gameplay;
using Gameplay.Character;
using Gameplay.Character.Component;
using Gameplay.Skill.Data;
using cfg.character;
using cfg.SkillCfg;
using Gameplay.Config;

public class BT_HasPower : Conditional
{
    public SharedBattleInfo BattleInfo;
    public int SpellIndex;
    
    GameUnit owner;

    /// <summary>
    /// Null when the owner is not a UnitCharacter or the skill id is missing from handleDict.
    /// </summary>
    SkillHandle skillHandle;
    
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        
        var tempUnitSkillManager = SkillManager.instance.GetUnitSkillManager(owner);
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

        return skillHandle.canRelease ? TaskStatus.Success : TaskStatus.Failure;
    }
    
    /// <summary>
    /// Drops the SkillManager casting record once its unit has left skilling, so BT_IsCastingSpell
    /// reading it later sees no caster.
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
