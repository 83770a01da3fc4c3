using System.Collections.Generic;
using GamePlay.Fight.Path;
using Gameplay.Character;
using Gameplay.Vehicle.Data;
using Gameplay.Vehicle.State;

namespace Gameplay.Vehicle.Impl
{
    public class VehicleRuntimeData
    {
        public int maxSitCount;
        public bool isOnWater;
    }

    public class VehicleConfigData
    {
        public VehicleAudioData audioData = new VehicleAudioData();
    }

    /// <summary>The main gun's turret: its turn relative to the hull.</summary>
    public class VehicleBattery
    {
        public float yaw;
        /// <summary>The turret's turn speed (degrees per second) and its base value.</summary>
        public readonly BatteryRuntimeData runtimeData = new BatteryRuntimeData { turnSpeed = 90, baseTurnSpeed = 90 };
        /// <summary>Turns the turret back in line with the hull.</summary>
        public void ClearRotate() => yaw = 0;
    }

    public class BatteryRuntimeData
    {
        public float turnSpeed, baseTurnSpeed;
    }

    /// <summary>The animation the vehicle's view should play.</summary>
    public class VehicleAnim
    {
        public string targetAnim;
    }

    /// <summary>
    /// A vehicle with seats: driven by its state machine (idle, move, stop, die), firing its main
    /// gun at the nearest enemy in range every raise + interval seconds, moving or not.
    /// </summary>
    public class NormalVehicle : UnitVehicle
    {
        public readonly VehicleRuntimeData runtimeData = new VehicleRuntimeData();
        public readonly VehicleConfigData configData = new VehicleConfigData();
        public readonly VehicleAnim vAnim = new VehicleAnim();
        public readonly VehicleBattery mainBattery = new VehicleBattery();
        public readonly List<UnitCharacter> containsUnits = new List<UnitCharacter>();
        public readonly NFsm fsm = new NFsm();
        float _reload;

        public NormalVehicle(string name) : base(name)
        {
            commonData.crossTag = PathMapManager.Vehicle;
            foreach (var state in new NBaseState[] { new VehicleStateIdle(this), new VehicleStateMove(this), new VehicleStateStop(this), new VehicleStateDie(this), new VehicleStateWaitRemove(this), new VehicleStateSkill(this) })
                fsm.AddState(state);
            fsm.ChangeState(VehicleStateType.Idle);
        }

        /// <summary>A live vehicle of the character's troop with a free seat, and the character not seated elsewhere.</summary>
        public bool CheckCanUp(UnitCharacter character) =>
            !statusData.isDead && character != null && !character.statusData.isDead && !character.statusData.isInVehicle
            && character.commonData.troopId == commonData.troopId && containsUnits.Count < runtimeData.maxSitCount;

        public void MarkContains(UnitCharacter character)
        {
            if (!containsUnits.Contains(character)) containsUnits.Add(character);
        }

        public override void LogicUpdate(float dt)
        {
            buffManager.LogicUpdate(dt);
            fsm.Run(dt);
            if (statusData.isDead) return;
            var weapon = fightData.mainWeaponData;
            _reload -= dt;
            if (_reload > 0 || !statusData.CheckCanAttackOther()) return;
            var target = SearchTarget();
            if (target == null) return;
            Shoot(target);
            _reload = weapon.raiseWeaponTime + weapon.clampedAttackEndTime;
        }
    }
}
