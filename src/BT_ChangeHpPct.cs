/*
 * Behavior tree action that scales one unit's current hp by a fraction. That unit is the owner
 * when SlotID is 0, or else the friend with monster id SlotID.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.AI;

public class BT_ChangeHpPct : Action
{
    public SharedBattleInfo BattleInfo;
    public float Hp;
    public int SlotID;

    private GameUnit target;
    public override void OnStart()
    {
        target = this.SlotID == 0? GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID): AIUtils.FindFriendByMonsterID(SlotID);
    }

    public override TaskStatus OnUpdate()
    {
        if(target == null)
        {
            return TaskStatus.Failure;
        }
        
        // 计算新血量
        int maxHp = target.aliveData.currentHp;
        // Adds Hp times the current value, then truncates toward zero: 200 with Hp 0.5 becomes
        // 300, and with Hp -0.25 it becomes 150.
        target.aliveData.currentHp = (int)(maxHp + maxHp * Hp);
        
        return TaskStatus.Success;
    }
}
