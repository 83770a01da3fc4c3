/*
 * Succeeds while the owner is the unit held in SkillManager's shared casting record. The
 * stale-record clearing runs first, so a unit whose isInSkilling flag has dropped is removed from
 * the record and reads as not casting. Units are compared by GetID, and a null owner or an empty
 * record fails.
 */
using Gameplay.Skill;
using Gameplay.Unit;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.AI;
using Gameplay;
using Renterel;

//判断是否处于释放技能状态
public class BT_IsCastingSpell : Conditional
{
    public SharedBattleInfo BattleInfo;
    
    GameUnit owner;
    SkillHandle skillHandle;
    
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        CheckCastingGameUnit();
        var inSkillingGameUnit = SkillManager.instance.inSkillingUnitAI;
        if (inSkillingGameUnit == null || owner == null || inSkillingGameUnit.GetID() != owner.GetID())
            return TaskStatus.Failure;

        return TaskStatus.Success;
    }
    
    private void CheckCastingGameUnit()
    {
        //检查当前正在施法的GameUnit，如果已经不再施法，则将记录设置为空
        if (SkillManager.instance.inSkillingUnitAI != null && !SkillManager.instance.inSkillingUnitAI.statusData.isInSkilling)
        {
            SkillManager.instance.inSkillingUnitAI = null;
        }
    }
}
