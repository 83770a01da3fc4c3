using Gameplay.Unit;
using Gameplay.AI;
using Renterel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.MonopolyMap;
using Gameplay.Seat;
using Gameplay.Unit.Data;
using Gameplay.Unit.Enum;
using Gameplay.Vehicle.Impl;

public class BT_IsVehicleFull : Conditional
{
    public SharedBattleInfo BattleInfo;

    public int SlotID;

    public override TaskStatus OnUpdate()
    {
        // A non-zero SlotID is looked up as a local ID; SlotID 0 is the owner. A unit that is not
        // a NormalVehicle gives null, and the check fails.
        NormalVehicle instance = SlotID != 0 ?
            GameUnitManager.instance.infightUnits.SearchByLocalId(SlotID) as NormalVehicle : 
            GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID) as NormalVehicle;
        
        if(instance == null)
            return TaskStatus.Failure;
        
        // Full when the seated count reaches maxSitCount, for example 4 units in 4 seats.
        return instance.containsUnits.Count >= instance.runtimeData.maxSitCount ? TaskStatus.Success : TaskStatus.Failure;
    }
}
