/*
 * Behavior tree action run by a vehicle that unloads its character passengers. Each passenger is
 * placed at a cell found by FindCanReachCell around the vehicle's cell and then leaves the
 * vehicle. Passengers that are not characters, or that get no cell, stay aboard.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using Gameplay.Character;
using PhxhSDK;
using Gameplay.Level;
using Gameplay.AI;

public class BT_ReleaseVehicle : Action
{
    public SharedBattleInfo BattleInfo;
    
    private NormalVehicle owner;
    public override void OnStart()
    {
        var ownerUnit = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        owner = ownerUnit as NormalVehicle;
    }

    public override TaskStatus OnUpdate()
    {
        if(owner == null)
        {
            return TaskStatus.Failure;
        }
        // Iterates an array copy of containsUnits, so the loop is unaffected if DownVehicle
        // changes the list.
        foreach (var unit in owner.containsUnits.ToArray())
        {
            UnitCharacter unitCharacter = unit as UnitCharacter;
            if(unitCharacter == null)
                continue;
            int index = AIUtils.FindCanReachCell(owner.transData.cellIndex, unit, 2);
            if(index == -1)
            {
                continue;
            }
            // The passenger is moved to the cell's world position before DownVehicle is called.
            unitCharacter.transData.pos = LevelManager.Instance.CurrentLevel.Map.TGSCellIndex2WorldPosition(index);
            unitCharacter.DownVehicle();
        }

        // Succeeds even when no passenger could leave.
        return TaskStatus.Success;
    }
}
