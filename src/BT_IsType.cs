/*
 * Succeeds when a unit's job equals Job. The unit is the owner for SlotID 0, or else the friend
 * found by monster ID; it is resolved once in OnStart. A null unit makes the lifted comparison
 * false, so the task fails.
 */
using Gameplay.Unit;
using Renterel;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Gameplay.BT.Variables;
using Gameplay.Character;
using Gameplay.MonopolyMap;
using Gameplay.AI;
using Gameplay.Seat;
using Gameplay.Unit.Data;
using Gameplay.Unit.Enum;

public class BT_IsType : Conditional
{
    public SharedBattleInfo BattleInfo;

    public int SlotID;
    public cfg.CharacterCfg.Ejob Job;

    private GameUnit checkTarget;

    public override void OnStart()
    {
        checkTarget = SlotID == 0 ? GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID) : AIUtils.FindFriendByMonsterID(SlotID);
    }

    public override TaskStatus OnUpdate()
    {
        return checkTarget?.commonData.job == Job ? TaskStatus.Success: TaskStatus.Failure;
    }
}
