using System.Collections.Generic;
using cfg.CharacterCfg;
using Framework.EventManager;
using GamePlay.Fight.Weapon;
using Gameplay.Area;
using Gameplay.Building;
using Gameplay.Vehicle.Impl;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Unit
{
    /// <summary>The unit's flags; the checks say whether it may be shot at or may shoot.</summary>
    public class UnitStatusData
    {
        public bool isDead;
        public bool isMoving;
        public bool isInVehicle;
        public bool isInRetreat;
        public bool isSpecialRetreat;
        public bool isStun;
        public bool isInSkilling;
        public bool needSkillCover;
        public bool isLockPos;
        public bool isInFight;
        public bool isInBuild;
        public bool isForceHide;
        public bool canBeAttack = true;
        /// <summary>Set by the AI: the unit fights back and joins calls for help.</summary>
        public bool isAttackActive;
        /// <summary>Cleared while the active-attack commander skill holds the unit's automatic fire.</summary>
        public bool isAllowAttackAI = true;
        /// <summary>Set by the AI while the unit runs in fear.</summary>
        public bool isFear;
        /// <summary>Standing on the map itself (not in a vehicle or a building).</summary>
        public bool isOnFloor => !isDead && !isInVehicle && !isInBuild;

        /// <summary>A live, visible unit outside vehicles and buildings, within reach of the weapon's kind.</summary>
        public bool CheckCanBeTarget(UnitWeaponData weapon, int reserve)
        {
            return !isDead && canBeAttack && !isInVehicle && !isInBuild && !isForceHide && weapon != null;
        }

        public bool CheckCanAttackOther() => !isDead && !isStun && !isInRetreat && !isInVehicle && !isInSkilling && isAllowAttackAI;
    }

    public class UnitControlData
    {
        public GameUnit targetEnemy;
        /// <summary>The ordered cell; -1 when there is no order.</summary>
        public int targetCellIndex = -1;
        public int skillCellIndex = -1;
        /// <summary>The cell a held-back move is meant for (-1 for none).</summary>
        public int moveTargetCellIndex = -1;
        /// <summary>The unit the AI follows, and the vehicle it heads for.</summary>
        public GameUnit followUnit;
        public NormalVehicle markVehicle;
        public readonly ContinueAttackData continueAttackData = new ContinueAttackData();
    }

    /// <summary>The hit streak: hits in a row, each on another target than the hit before (a second hit on the same target starts over).</summary>
    public class ContinueAttackData
    {
        public int continueHitCount;
        GameUnit _lastTarget;

        public void OnHit(GameUnit target)
        {
            continueHitCount = target == _lastTarget ? 1 : continueHitCount + 1;
            _lastTarget = target;
        }
    }

    /// <summary>Position on the ground, facing, and the cell it makes: a change of cell is booked in AreaManager and announced.</summary>
    public class UnitTransData
    {
        readonly GameUnit _owner;
        Vector3 _pos;
        float _yaw;
        public int cellIndex { get; private set; } = -1;
        public int bornCellIndex = -1;
        public int retreatCellIndex = -1;
        /// <summary>While set, a change of cell is booked but not announced.</summary>
        public bool disableEvent;

        public UnitTransData(GameUnit owner) { _owner = owner; }

        public Vector3 pos
        {
            get => _pos;
            set
            {
                _pos = value;
                _owner.transform.position = value;
                int cell = AreaManager.instance.GetCellIndexByPos(value);
                if (cell < 0 || cell == cellIndex) return;
                int old = cellIndex;
                cellIndex = cell;
                AreaManager.instance.MoveUnit(_owner, old, cell);
                if (disableEvent) return;
                _owner.Log("enters cell " + cell);
                Singlenton<EventManager<EventName>>.Instance.Send(EventName.GameUnit_ChangeCell, _owner);
            }
        }

        public float yaw
        {
            get => _yaw;
            set { _yaw = value; _owner.transform.rotation = Quaternion.Euler(0, value, 0); }
        }

        /// <summary>Leaves the grid (death, boarding): the unit no longer stands on any cell.</summary>
        public void LeaveCell()
        {
            AreaManager.instance.MoveUnit(_owner, cellIndex, -1);
            cellIndex = -1;
        }
    }

    public class UnitCommonData
    {
        public string name;
        public int configId;
        public int troopId;
        public Ejob job;
        /// <summary>Which path map the unit walks on (see PathMapManager).</summary>
        public string crossTag;
        public bool canControl;
        public bool canSelect;
        public NormalVehicle belongVehicle;
        public UnitBuild belongBuild;
    }

    public class UnitFightData
    {
        public UnitWeaponData mainWeaponData = new UnitWeaponData();
        /// <summary>Cells per second.</summary>
        public float moveSpeed = 1f;
        /// <summary>Degrees per second.</summary>
        public float turnSpeed = 360f;
        public float retreatMoveSpeedScale = 1.2f;
        public float onWaterMoveSpeedScale = 0.5f;
        public float onWaterTurnSpeedScale = 0.5f;
        public bool forceLowShoot;
        public int InvestigateRange;
        /// <summary>Cells within which the AI keeps chasing a target, looks for one, lights the map up.</summary>
        public int trackRange, searchDistance, lightUpDistance;
        public float skillReleaseDistanceScale = 1;
        public float lastMoveTime;
        public float baseMoveSpeed;
        /// <summary>Multipliers on the damage and morale damage taken, on healing received.</summary>
        public float beDamageScale = 1, moraleBeDamageScale = 1, beCureScale = 1, baseBeCureScale = 1;
        /// <summary>How many zero damage-taken factors (full immunity) are on, and the scale kept aside meanwhile.</summary>
        internal int beDamageImmuneCount;
        internal float beDamageScaleBeforeImmune;
        public float defenseFixAdd, baseDefense;
        /// <summary>Defense per hex side when supportDirectionalDefense is set.</summary>
        public bool supportDirectionalDefense;
        public float[] specialDefense = new float[6], specialDefenseFixAdd = new float[6];
        public float moraleRecoverScale = 1, ignoreDebuffRate, skillCdReduceScale, dodgeRateFixPercent;
        public float CoverStrength, baseCoverStrength;
        public float maxShield, baseMaxShield, autoRecoverShieldScale;
        public int baseSearchDistance;
        public float attackIgnoreDefensePercent;
        /// <summary>How the unit may shoot while moving (0: not at all).</summary>
        public int moveShootType;

        /// <summary>Takes the current values as the base ones that scaled changes are fractions of.</summary>
        public void InitBase()
        {
            baseMoveSpeed = moveSpeed;
            baseBeCureScale = beCureScale;
            baseCoverStrength = CoverStrength;
            baseMaxShield = maxShield;
            baseSearchDistance = searchDistance;
            mainWeaponData.InitBase();
        }

        public float GetMoveSpeed() => moveSpeed;
        public float GetRetreatMoveSpeed() => moveSpeed * retreatMoveSpeedScale;
    }

    public class UnitAliveData
    {
        public int currentHp, maxHp;
        public int currentShield, maxShield;
        public int currentMorale, maxMorale;
    }

    public class UnitLevelData
    {
        public GameUnit LastDamageSender;
        /// <summary>The preset road: the cells the unit walks in order once the fight starts.</summary>
        public List<int> RoadCellIndex = new List<int>();
        /// <summary>AI setup from the level: the region to hold, the buildings the unit may enter, its facing (hex side 0-5) and flags.</summary>
        public List<int> RegionCellIndex = new List<int>();
        public List<int> CanEnterBuildingType = new List<int>();
        public int NpcToward;
        public bool StopMove;
        public bool needShowRoadLine;
        /// <summary>The cell a friend called for help from (-1 for none).</summary>
        public int CellHelpTargetPosition = -1;
        /// <summary>The commander skill the unit is carrying out (0 for none).</summary>
        public int IsExecutePlayerSkillID;
    }

    public class UnitStatisticData
    {
        public int retreatCount;
        public int shotCount;
        public int killCount;
    }

    public class UnitPathData
    {
        readonly GameUnit _owner;
        public UnitPathData(GameUnit owner) { _owner = owner; }

        /// <summary>Fills result with the cells from the unit's cell (excluded) to the target, or to the nearest cell it can reach.</summary>
        public void GetPath(List<int> result, int targetCellIndex)
        {
            result.Clear();
            result.AddRange(PathFinder.FindPath(targetCellIndex, _owner));
        }
    }

    /// <summary>The unit's object in the scene.</summary>
    public class UnitNode
    {
        public GameObject GameObject;
    }
}
