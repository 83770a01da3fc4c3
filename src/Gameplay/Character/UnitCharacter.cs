using cfg.LevelCfg;
using Framework.EventManager;
using GamePlay.Fight.Path;
using GamePlay.Fight.Weapon;
using Gameplay.Area;
using Gameplay.Skill;
using Gameplay.Common;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using PhxhSDK;

namespace Gameplay.Character
{
    public class CharacterRuntimeData
    {
        /// <summary>A full-body state other than Idle holds the unit; the halves wait.</summary>
        public bool isFullControl;
        public bool canMoveShoot;
        public bool isInSuppressed;
        public bool isInterruptRetreat;
        public int beginRetreatCellIndex = -1;
        /// <summary>The unit's fight data, as the character's parts reach it.</summary>
        public UnitFightData fightData;
        /// <summary>Multiplier on the damage the character takes while standing.</summary>
        public float standDefenseScale = 1;
        public readonly CharacterConfigData configData = new CharacterConfigData();
    }

    /// <summary>The character's config: its look (eye colour, eyebrow type and colour) and its skill.</summary>
    public class CharacterConfigData
    {
        public UnityEngine.Color eyesColor = UnityEngine.Color.black, eyeBrowColor = UnityEngine.Color.black;
        public int eyeBrowsType;
        public int maxHp, maxShield, maxMorale;
        /// <summary>The character's own skill (a row of the Skill table; 0: none).</summary>
        public int skillId;
    }

    /// <summary>The character's gun in its view: skills put it away and bring it back.</summary>
    public class CharacterWeapon
    {
        public readonly UnityEngine.GameObject gameObject;
        public CharacterWeapon(UnitCharacter owner)
        {
            gameObject = new UnityEngine.GameObject("Weapon");
            gameObject.transform.SetParent(owner.transform, false);
        }

        public void Show() => gameObject.SetActive(true);
        public void Hide() => gameObject.SetActive(false);
    }

    /// <summary>The animation the character's view should play.</summary>
    public class CharacterAnim
    {
        public string targetFullAnim;
        public bool noFade;
        /// <summary>Playback speed of the attack-end (stiffness) animation, so that it lasts the weapon's attack-end time.</summary>
        public float attackEndAnimSpeed = 1;
        internal UnitWeaponData weapon;

        public void ResetAttackEndAnim() => attackEndAnimSpeed = weapon.attackEndTime > 0 ? 1f / weapon.attackEndTime : 1f;
    }

    /// <summary>
    /// A soldier: three state machines each tick, the full body (idle, retreat, stun, boarding,
    /// death), the upper body (aim and shoot) and the lower body (walk to the ordered cell).
    /// </summary>
    public class UnitCharacter : GameUnit
    {
        public readonly CharacterRuntimeData runtimeData = new CharacterRuntimeData();
        public readonly CharacterAnim cAnim = new CharacterAnim();
        public readonly CharacterWeapon weapon;
        public readonly NFsm fullFSM = new NFsm();
        public readonly NFsm upFSM = new NFsm();
        public readonly NFsm downFSM = new NFsm();

        public UnitCharacter(string name) : base(EGameUnitType.Character, name)
        {
            commonData.crossTag = PathMapManager.Character;
            weapon = new CharacterWeapon(this);
            runtimeData.fightData = fightData;
            cAnim.weapon = fightData.mainWeaponData;
            foreach (var state in new NBaseState[]
                     {
                         new FullStateIdle(this), new FullStateDead(this), new FullStateWaitRemove(this), new FullStateStun(this),
                         new FullStateRetreat(this), new FullStateRetreatStay(this), new FullStateRetreatNewMove(this),
                         new FullStateUpVehicle(this), new FullStateInVehicle(this), new FullStateSkill(this),
                     })
                fullFSM.AddState(state);
            foreach (var state in new NBaseState[] { new UpStateWait(this), new UpStatePrepareAttack(this), new UpStateShoot(this), new UpStateAttackEnd(this), new UpStateEmpty(this) })
                upFSM.AddState(state);
            downFSM.AddState(new DownStateIdle(this));
            downFSM.AddState(new DownStateMove(this));
            fullFSM.ChangeState(EFullStateType.Idle);
            upFSM.ChangeState(StateID.Up_Wait);
            downFSM.ChangeState(EDownState.Idle);
        }

        public override void LogicUpdate(float dt)
        {
            buffManager.LogicUpdate(dt);
            fullFSM.Run(dt);
            runtimeData.isFullControl = fullFSM.currentState.id != EFullStateType.Idle;
            upFSM.Run(dt);
            downFSM.Run(dt);
        }

        /// <summary>Orders the character onto a vehicle that has a free seat; its states walk it there.</summary>
        public bool UpVehicle(NormalVehicle vehicle)
        {
            if (vehicle == null || !vehicle.CheckCanUp(this)) return false;
            commonData.belongVehicle = vehicle;
            return true;
        }

        /// <summary>Sends a skill's emit (EmitBullet table) at a unit, as the skill's later logic does.</summary>
        public void EmitSkillBullet(int emitBulletId, GameUnit target, SkillHandle skillHandle) =>
            SkillBulletHelper.Emit(this, emitBulletId, target, target.transData.cellIndex);

        /// <summary>Leaves the vehicle onto the nearest free cell around it.</summary>
        public void DownVehicle()
        {
            var vehicle = commonData.belongVehicle;
            if (vehicle == null || !statusData.isInVehicle) return;
            vehicle.containsUnits.Remove(this);
            commonData.belongVehicle = null;
            statusData.isInVehicle = false;
            Node.GameObject.SetActive(true);
            int centre = AreaManager.instance.GetCellIndexByPos(vehicle.transData.pos), drop = centre;
            for (int ring = 0; ring <= 3; ring++)
            {
                var free = AreaManager.instance.tgs.CellGetNeighboursWithinRange(centre, ring, ring).FindAll(c => PathFinder.CanPass(c, this));
                if (free.Count == 0) continue;
                drop = free[0];
                break;
            }
            transData.pos = AreaManager.instance.GetWorldPosByIndex(drop);
            Log("leaves " + vehicle.GetDescString());
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.Unit_Exit_Vehicle, new EDExitUnitContainer { fromUnit = vehicle, unit = this });
            fullFSM.ChangeState(EFullStateType.Idle);
        }
    }
}
