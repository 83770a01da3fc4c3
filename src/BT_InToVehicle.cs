/*
 * Behavior tree action that picks a vehicle for the owner: the nearest one when SlotID is 0, or
 * else the friend with monster id SlotID when that friend is a NormalVehicle. It only marks the
 * vehicle in the owner's control data.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using Gameplay.Character;
using Gameplay.AI;

public class BT_InToVehicle : Action
{
    public SharedBattleInfo BattleInfo;
    public int SlotID;
    
    private UnitCharacter owner;
    private NormalVehicle targetVehicle;
    public override void OnStart()
    {
        this.owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID) as UnitCharacter;
    }

    public override TaskStatus OnUpdate()
    {
        // Owners already in a vehicle fail before any search is made.
        if(owner.commonData.belongVehicle != null)
        {
            return TaskStatus.Failure;
        }
        if(SlotID == 0)
        {
            this.targetVehicle = AIUtils.FindNearestVehicle(owner);
        }
        else
        {
            this.targetVehicle = AIUtils.FindFriendByMonsterID(SlotID) as NormalVehicle;
        }
        if(targetVehicle == null)
        {
            return TaskStatus.Failure;
        }
        
        // A vehicle that rejects the owner still yields Success, only without a mark.
        if (this.targetVehicle.CheckCanUp(this.owner))
        {
            owner.controlData.markVehicle = this.targetVehicle;
        }

        return TaskStatus.Success;
    }
}
