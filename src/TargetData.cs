/*
 * Tracks one unit's target and a destination cell, and moves the unit there with
 * AIMoveHelper.MoveToCell. SwitchTargetCell resets progress for a new cell. MoveToTargetCell
 * issues at most one successful move until that progress is reset. CanMoveToTarget marks arrival
 * when the unit stands on the cell and reports whether another move call is needed.
 */
using cfg;
using Gameplay.AI;
using Gameplay.Unit;

//基础的目标移动，直接去攻击目标
public class TargetData
{
    //目标ID
    public uint TargetID { get; private set; } = 0;
    //目标地块
    public int TargetCell { get; private set; } = -1;

    public Gameplay.Unit.GameUnit Target { get; private set; }
    public bool HasReachTargetCell = false;
    public bool IsMoving = false;

    //切换目标ID,
    public void SwitchTargetID(uint targetID)
    {
        Target = AIUtils.FindUnit(targetID);
        // On a failed lookup Target becomes null while TargetID keeps its old value.
        if (Target == null)
        {
            DebugUtil.LogError("切换目标失败");
            return;
        }

        TargetID = targetID;
    }

    //切换目标地块，重制
    public void SwitchTargetCell(int targetCell)
    {
        // The same cell keeps the progress flags, so a move in progress is not restarted.
        if (TargetCell == targetCell)
            return;

        TargetCell = targetCell;

        HasReachTargetCell = false;
        IsMoving = false;
    }
    
    public void MoveToTarget(GameUnit unit)
    {
        if (Target == null)
            return;

        var tgsCellIndex = Target.transData.cellIndex;
        // This follows the unit's current cell on every call and ignores TargetCell and the flags.
        AIMoveHelper.MoveToCell(unit,tgsCellIndex,true);
    }

    public void MoveToTargetCell(GameUnit unit)
    {

        if (IsMoving)
            return;

        if (unit.transData.cellIndex == TargetCell)
        {
            HasReachTargetCell = true;
            return;
        }
        
        // A false result leaves IsMoving unset, so the next call retries. A true one blocks
        // retries until arrival, ClearTarget or a new cell.
        if (AIMoveHelper.MoveToCell(unit, TargetCell, true))
        {
            IsMoving = true;
        }
    }

    public bool CanMoveToTarget(GameUnit unit)
    {
        if (HasReachTargetCell)
            return false;
        
        if (unit.transData.cellIndex == TargetCell)
        {
            HasReachTargetCell = true;
            IsMoving = false;
            return false;
        }
        
        if (IsMoving)
            return false;
        return true;
    }
    
    //清除地块信息
    public void ClearTarget()
    {
        // Target and TargetID are kept, and only the cell progress is reset.
        TargetCell = -1;
        IsMoving = false;
        HasReachTargetCell = false;
    }
    
}
