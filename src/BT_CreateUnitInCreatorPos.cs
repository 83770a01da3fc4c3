using BehaviorDesigner.Runtime.Tasks;
using cfg.CharacterCfg;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using PhxhSDK;
using UnityEngine;
using Gameplay.Level;
using Gameplay.AI;

/// <summary>
/// Moves the friend with monster id SlotID into the fight at its creator's (the owner's) cell
/// shifted by Offset, facing along the owner's yaw.
/// </summary>
public class BT_CreateUnitInCreatorPos : Action
{
    public SharedBattleInfo BattleInfo;
    public int SlotID;
    public Vector2Int Offset;

    private GameUnit target;
    private GameUnit owner;

    public override void OnStart()
    {
        target = AIUtils.FindFriendByMonsterID(SlotID);
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
    }

    public override TaskStatus OnUpdate()
    {
        if(target == null)
        {
            return TaskStatus.Failure;
        }

        // Fails when there is no map, or when the shifted cell equals the start cell.
        if(!TryCalculateRealPos(owner.transData.cellIndex,out int realCellIndex))
        {
            return TaskStatus.Failure;
        }
        GameUnitManager.instance.MoveUnitToFight(target.GetID(), realCellIndex, owner.transData.yaw);

        return TaskStatus.Success;
    }

    /// <summary>
    /// Offset is in blocks (x row, y column), each clamped to the map. On a map 10 high, x 8 plus 5 lands
    /// on 9. A zero offset, or clamping back to the start, returns false.
    /// </summary>
    private bool TryCalculateRealPos(int centerCell, out int realCellIndex)
    {
        realCellIndex = centerCell;
        Map map = LevelManager.Instance.CurrentLevel?.Map;
        MapData mapData = map?.MapData;
        if (map == null || mapData == null)
        {
            return false;
        }

        int width = mapData.Width;
        int height = mapData.Height;

        Vector2Int centerBlock = map.TGSCellIndex2BlockPosition(centerCell);
        int targetX = AIUtils.ClampCoord(centerBlock.x + Offset.x, 0, height - 1);
        int targetY = AIUtils.ClampCoord(centerBlock.y + Offset.y, 0, width - 1);

        int targetCellIndex = map.BlockPosition2TGSCellIndex(new Vector2Int(targetX, targetY));
        if (targetCellIndex == centerCell)
        {
            return false;
        }

        realCellIndex = targetCellIndex;
        return true;
    }
}
