/*
 * Behavior tree action that casts the owner's skill SpellID at the fixed cell SpellTarget. The
 * handle is looked up once in OnStart. OnUpdate fails when SpellTarget is -1 or no handle exists;
 * otherwise it uses the skill and succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Skill;
using Gameplay.Unit;

public class BT_CastSpellToPosition : Action
{
    public SharedBattleInfo BattleInfo;
    public int SpellID;
    public int SpellTarget;

    private GameUnit owner;
    private SkillHandle skillHandle;
    
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        var usm = SkillManager.instance.GetUnitSkillManager(owner);
        usm.handleDict.TryGetValue(this.SpellID, out skillHandle);
    }

    public override TaskStatus OnUpdate()
    {
        if (SpellTarget == -1 || skillHandle == null)
            return TaskStatus.Failure;
        
        skillHandle.Use(SpellTarget);
        return TaskStatus.Success;
    }
}
