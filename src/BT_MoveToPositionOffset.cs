/*
 * Behavior tree action that orders the owner to a cell shifted by Offset, measured either from its
 * own cell (IsMoveToSelf) or from the shared target's cell. In target mode, lastTarget keeps one
 * move order per target, and later updates keep Running. A missing target keeps the task Running,
 * while a dead one clears targetID and fails. Success comes as soon as a move is issued through
 * AIMoveHelper.
 */
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay.Level;
using PhxhSDK;
using UnityEngine;
using Gameplay.AI;
public class BT_MoveToPositionOffset : Action
{
    public SharedBattleInfo BattleInfo;
    public bool IsMoveToSelf;
    public Vector2Int Offset;
    
    private GameUnit owner;
    /// <summary>
    /// Unit a move was last ordered toward; it is reset to null when the target goes away, so the
    /// next target gets a fresh order.
    /// </summary>
    private GameUnit lastTarget;
    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if (!IsMoveToSelf)
        {
            if(BattleInfo.Value.targetID == 0)
            {
                lastTarget = null;
                return TaskStatus.Running;
            }
            //目标不存在了
            if (BattleInfo.Value.targetID != 0 && GameUnitManager.instance.deadUnits.Contains(BattleInfo.Value.targetID))
            {
                this.lastTarget = null;
                BattleInfo.Value.targetID = 0;
                return TaskStatus.Failure;
            }

            // With the same target as last time, no new order is issued and the task keeps
            // Running.
            if (this.lastTarget == null || this.lastTarget.GetID() != BattleInfo.Value.targetID)
            {
                // When the owner must stop, lastTarget is not updated, so the order is tried again
                // on a later update.
                if (!AIUtils.IsNeedStop(owner))
                {
                    this.lastTarget = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.targetID);
                    if (lastTarget != null)
                    {
                        int realCellIndex = this.CalculateRealPos(lastTarget.transData.cellIndex);
                        AIMoveHelper.MoveToCell(owner, realCellIndex, true);
                        return TaskStatus.Success;
                    }
                }
            }
        }
        else
        {
            // Self mode issues a fresh order on every update.
            int realCellIndex = this.CalculateRealPos(owner.transData.cellIndex);
            AIMoveHelper.MoveToCell(owner, realCellIndex, true);
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }

    /// <summary>
    /// Each axis (x row, y column) is clamped to the map: on a 10×10 map, a center of (9,2) with Offset (3,-4) gives
    /// (9,0). With no map the center cell is returned unchanged.
    /// </summary>
    private int CalculateRealPos(int centerCell)
    {
        Map map = LevelManager.Instance.CurrentLevel?.Map;
        MapData mapData = map?.MapData;
        if (map == null || mapData == null)
        {
            return centerCell;
        }

        int width = mapData.Width;
        int height = mapData.Height;

        Vector2Int centerBlock = map.TGSCellIndex2BlockPosition(centerCell);
        int targetX = AIUtils.ClampCoord(centerBlock.x + Offset.x, 0, height - 1);
        int targetY = AIUtils.ClampCoord(centerBlock.y + Offset.y, 0, width - 1);

        Vector2Int targetBlock = new Vector2Int(targetX, targetY);
        // A zero offset, or one clamped away entirely, converts back to the center cell, so the
        // owner is ordered to where it already stands.
        int targetCellIndex = map.BlockPosition2TGSCellIndex(targetBlock);
        return targetCellIndex;
    }
}
