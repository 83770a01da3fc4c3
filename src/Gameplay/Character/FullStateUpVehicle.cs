/*
 * Walks a character onto its vehicle and then hands over to `InVehicle`. Entry caches the vehicle
 * and marks the Retreat buff as no longer moving. The first tick with time elapsed does the
 * boarding setup: it sets flags, moves selection to the vehicle, registers the unit with it and
 * sends an event. Later ticks walk toward the vehicle for up to 0.5 s. If the vehicle is gone or
 * dead, the unit exits to `Idle` and the exit event is sent with the cached vehicle.
 */
using cfg.BuffCfg;
using Framework.EventManager;
using Gameplay.Buff;
using Gameplay.Common;
using Gameplay.Level;
using Gameplay.Unit;
using LTGame;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Character
{
    public class FullStateUpVehicle : BaseCharacterState
    {
        public FullStateUpVehicle(UnitCharacter owner) : base(owner, EFullStateType.UpVehicle) { }
	
        /// <summary>
        /// Longest time the walk may take; after it, the unit switches to `InVehicle` even if it
        /// has not reached the vehicle.
        /// </summary>
        private float _duringTime;
        private bool _isInited;
        /// <summary>
        /// Kept so the exit event can still name the vehicle after `belongVehicle` has been cleared
        /// or destroyed.
        /// </summary>
        private Vehicle.Impl.NormalVehicle _cacheVehicle;
        
        protected override void _OnEnter(NBaseState exitState, object param)
        {
            base._OnEnter(exitState, param);

            _duringTime = 0.5f;
            _isInited = false;

            _cacheVehicle = owner.commonData.belongVehicle;
            
            StatusBuffRetreat statusBuffRetreat = owner.buffManager.GetBuffByType(EBuffType.Retreat) as StatusBuffRetreat;
            if (statusBuffRetreat != null)
            {
                // Stops a later `FullStateRetreat` entry from walking again.
                statusBuffRetreat.needNoMove = true;
            }
        }

        private void _DoInit()
        {
            owner.cAnim.targetFullAnim = "move";
            owner.statusData.isInVehicle = true;

            // A selected unit passes the selection to its vehicle when the vehicle can be
            // selected; otherwise nothing stays selected.
            if (Singlenton<LevelManager>.Instance.CurrentLevel.selectUnit == owner)
            {
                if (owner.commonData.belongVehicle.commonData.canSelect)
                {
                    Singlenton<LevelManager>.Instance.CurrentLevel.SelectUnit(owner.commonData.belongVehicle);
                }
                else
                {
                    Singlenton<LevelManager>.Instance.CurrentLevel.UnSelectUnit();
                }
            }

            owner.commonData.belongVehicle.MarkContains(owner);
            
            Singlenton<EventManager<EventName>>.Instance.Send(EventName.Unit_Up_Vehicle, owner);
        }
	
        protected override void _OnRunning()
        {
            base._OnRunning();
		
            // A missing or dead vehicle ends boarding before any other branch. The unit's vehicle
            // link and flag are cleared and it stops on its current cell.
            if (owner.commonData.belongVehicle == null ||
                owner.commonData.belongVehicle.statusData.isDead)
            {
                //通知载具已损毁
                isFinished = true;
                nextState = EFullStateType.Idle;
                
                EDExitUnitContainer data = new EDExitUnitContainer();
                data.fromUnit = _cacheVehicle;
                data.unit = owner;
                Singlenton<EventManager<EventName>>.Instance.Send(EventName.Unit_Exit_Vehicle, data);
                
                owner.commonData.belongVehicle = null;
                owner.statusData.isInVehicle = false;
                
                owner.StopToCurrentCell();
            }
            else if (passTime > 0 && _isInited == false)
            {
                _isInited = true;
                _DoInit();
            }
            else if (passTime > _duringTime)
            {
                isFinished = true;
                nextState = EFullStateType.InVehicle;
            }
            else
            {
                bool isFinish = MoveToTarget(owner, owner.commonData.belongVehicle, deltaTime);
                if (isFinish)
                {
                    isFinished = true;
                    nextState = EFullStateType.InVehicle;
                }
            }

        }
        
        /// <summary>
        /// Moves `owner` one step toward `targetUnit` on the horizontal plane and returns true once
        /// the remaining distance is less than one step, without taking that last step. Example:
        /// speed 3 and dt 0.02 give a step of 0.06; at distance 0.05 it returns true and the unit
        /// stays 0.05 away.
        /// </summary>
        public static bool MoveToTarget(GameUnit owner, GameUnit targetUnit, float deltaTime)
        {
            var toPos = targetUnit.transData.pos;
            var cPos = owner.transData.pos;
            var dis = toPos - cPos;
            dis.y = 0;
            float disMag = dis.magnitude;
            
            float moveSpeed = owner.fightData.GetMoveSpeed();
            float moveDis = moveSpeed * deltaTime;
            if (disMag < moveDis)
            {
                return true;
            }

            // The unit turns by at most turnSpeed * dt but moves along the direct line at once, so
            // it can move before it faces the target.
            float tarRotate = Vector3.SignedAngle(Vector3.forward, dis, Vector3.up);
            float tScale = owner.fightData.turnSpeed;
            owner.transData.yaw =
                Mathf.MoveTowardsAngle(owner.transData.yaw, tarRotate, tScale * deltaTime);
            
            var v = moveDis * dis.normalized;

            // `disableEvent` is set only around this write and cleared right after it.
            owner.transData.disableEvent = true;
            owner.transData.pos += v;
            owner.transData.disableEvent = false;
            return false;
        }
    }
}
