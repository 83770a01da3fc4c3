/*
 * Keeps a mobile's server-side position and path in step with player click-to-move messages,
 * script move commands and a follow-a-target mode. Messages arrive in HandlePlayerMove,
 * HandleMobileMove or HandleMobilePathToTargetMessage. Player paths are checked for reachability,
 * length and speed in DoPlayerMove, while script and follow moves are built in DoMobileMove. Each
 * path ends in a MobilePositionComponentUpdateRequest plus scheduled script events such as
 * Arrived, StartMoving and StopMoving. While pathingTarget is set, UpdateFrequency asks for 0.25
 * second ticks, and each tick re-aims at where the target will be one tick ahead. The follow
 * fields and pendingArrivedIdentifier are shared by all handlers, so a move that interrupts a
 * moving object first sends Arrived(false) for the identifier it replaces.
 */
using CoreUtil.ShardEngineMath;
using static CoreUtil.ShardShared;
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using System.Diagnostics;
using Gameplay.PublicLua;

namespace Gameplay
{
    class MobilePositionComponent : ThreadedObjectComponent
    {
        /// <summary>
        /// Built once in the constructor and reused by every PathTo and EvaluatePathSegment call in
        /// DoMobileMove to collect the nearby mobiles passed to the collision code.
        /// </summary>
        ObjectDatabaseSearch.MobileInRangeSearcher nearbyMobSearcher;

        /// <summary>
        /// Used only to size the look-ahead on a moving target in UpdatePathToTarget. It matches
        /// the 0.25 second interval returned by UpdateFrequency but is a separate value, so
        /// changing one does not change the other.
        /// </summary>
        private static ulong c_TargetPathUpdateFreqMS = 250;
        /// <summary>
        /// While no target is being followed the interval is TimeSpan.MaxValue, so short ticks are
        /// only requested during target following; HandleMobilePathToTargetMessage also calls
        /// ForceUpdate right after setting a target.
        /// </summary>
        public override TimeSpan UpdateFrequency
        {
            get
            {
                if (pathingTarget == null)
                    return TimeSpan.MaxValue;
                else
                    return TimeSpan.FromSeconds(0.25);
            }
        }

        /// <summary>
        /// The object being followed; null means no follow mode. It is cleared by a script move, a
        /// player move, an explicit null target, or when the handle is no longer valid.
        /// </summary>
        ThreadSafeObjectHandle pathingTarget;
        float pathingTargetSpeedMod;
        /// <summary>
        /// Always half of pathingTargetMaxDistance, set when a target is assigned; when farther
        /// than this from the aim point, a follow step heads to a point this far short of it.
        /// </summary>
        float pathingTargetMoveRange;
        /// <summary>
        /// A follow step only issues a move while farther than this from the aim point, and stops
        /// when the target rests within it.
        /// </summary>
        float pathingTargetMaxDistance;
        /// <summary>
        /// The target's moving state seen on the previous tick; a change from true to false
        /// triggers the stop-when-in-range check at the top of UpdatePathToTarget.
        /// </summary>
        bool pathingTargetIsMoving = false;
        /// <summary>
        /// Set by SendArrived so that, while following, only one Arrived result is sent; reset when
        /// a new target is set or DoMobileMove finds a new route.
        /// </summary>
        bool pathingTargetArrivedSent = false;

        /// <summary>
        /// Identifier of the script move whose Arrived event is still owed; empty means none.
        /// Handlers send Arrived(false) for it when a new move interrupts an ongoing one, and
        /// StopMoving clears it without reporting.
        /// </summary>
        string pendingArrivedIdentifier = "";

        public MobilePositionComponent(ThreadSafeObjectHandle _objectHandle, ThreadSafeComponentModelHandle _componentModelHandle, ObjectInstance _parentRef) :
            base(_objectHandle, _componentModelHandle, _parentRef)
        {
            // Each handler is keyed by its message type; Shutdown unregisters the same three types
            // before the base shutdown runs.
            _parentRef.RegisterHandler(typeof(PlayerMoveMessage), HandlePlayerMove);
            _parentRef.RegisterHandler(typeof(MobileMoveMessage), HandleMobileMove);
            _parentRef.RegisterHandler(typeof(MobilePathToTargetMessage), HandleMobilePathToTargetMessage);

            nearbyMobSearcher = new ObjectDatabaseSearch.MobileInRangeSearcher(5);
        }
     
        public override void Shutdown()
        {
           
            parentRef.UnregisterHandler(typeof(PlayerMoveMessage));
            parentRef.UnregisterHandler(typeof(MobileMoveMessage));
            parentRef.UnregisterHandler(typeof(MobilePathToTargetMessage));

            base.Shutdown();
        }

        /// <summary>
        /// One follow step: stops when the target has just come to rest within range, otherwise
        /// recomputes an aim point and issues a fresh DoMobileMove toward it, and drops the target
        /// once its handle is no longer valid.
        /// </summary>
        private void UpdatePathToTarget()
        {
            if (pathingTarget != null)
            {
                bool targetIsMoving = ObjectHelpers.IsMoving(pathingTarget);
                Vec3? curPos = null;
                Vec3? targetPos = null;

                //Stop pathing if the target is not moving and we are in range
                if(pathingTargetIsMoving && !targetIsMoving)
                {
                    curPos = ObjectHelpers.GetWorldPosition(objectHandle);
                    targetPos = ObjectHelpers.GetWorldPosition(pathingTarget);

                    // A missing position on either side counts like being in range, so the current
                    // move is stopped rather than left running; pathingTarget itself stays set.
                    if(!curPos.HasValue || !targetPos.HasValue || (curPos.Value.Distance(targetPos.Value) <= pathingTargetMaxDistance))
                    {
                        StopMoving();
                        pathingTargetIsMoving = false;
                        return;
                    }
                }

                // An invalid handle takes the else branch, which clears pathingTarget and so
                // returns UpdateFrequency to MaxValue.
                if (pathingTarget.IsValid())
                {
                    // Positions are only fetched here when the stop check above did not already
                    // fetch them.
                    if (!curPos.HasValue)
                    {
                        curPos = ObjectHelpers.GetWorldPosition(objectHandle);
                        targetPos = ObjectHelpers.GetWorldPosition(pathingTarget);
                    }
                    // Target speed is its base feet-per-second times its position-model speed
                    // modifier; it feeds both the look-ahead and the speed matching below.
                    float targetSpeed = 0.0f;
                    pathingTarget.ExecuteReadOnly<MobileComponentModel>((MobileComponentModel model) =>
                    {
                        targetSpeed = model.MoveSpeedFeetPerSecond;
                    });
                    //update the target speed with a move speed modifier if there is one
                    pathingTarget.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel model) =>
                    {
                        targetSpeed = targetSpeed * model.MoveSpeedModifier;
                    });

                    // The aim point defaults to the target's current position and is only shifted
                    // ahead when the target is moving.
                    Vec3? pathToPos = targetPos;
                    if(targetPos != null && targetIsMoving)
                    {
                        float targetFacing = ObjectHelpers.GetFacing(pathingTarget);
                        //since we made the update freq 250 lets project to where they will be in 0.25 seconds to account for this.
                        float JustPathtotargetframehack = targetSpeed * (((float)c_TargetPathUpdateFreqMS) / 1000f);
                        // Example: a target moving at 12 ft/s is aimed at 12 * 250 / 1000 = 3 feet
                        // ahead along its facing.
                        pathToPos = pathToPos.Value.Project(targetFacing, JustPathtotargetframehack);

                    }



                    // With either position unknown no move is issued this tick, but
                    // pathingTargetIsMoving is still updated below.
                    if (curPos != null && pathToPos != null )
                    {
                        
                        
                        float distToPathTo = curPos.Value.Distance(pathToPos.Value);
                        // Within max distance of the aim point no new move is issued while the
                        // target keeps moving; the current move is left to run.
                        if (distToPathTo > pathingTargetMaxDistance)
                        {
                            float curSpeedMod = pathingTargetSpeedMod;

                            //if the target is moving adjust our speed mod so that we approach at the same speed as the target;
                            if (targetIsMoving)
                            {
                                // Speed matching only applies once already within max distance of
                                // the target's actual position, so a distant follower closes the
                                // gap at its full modifier first.
                                if (curPos.Value.Distance(targetPos.Value) <= pathingTargetMaxDistance)  
                                {
                                    // The modifier is capped at targetSpeed divided by our base
                                    // speed. Example: our 20 ft/s against a target's 10 ft/s gives
                                    // 0.5, so a modifier of 1 drops to 0.5.
                                    objectHandle.ExecuteReadOnly<MobileComponentModel>((MobileComponentModel model) =>
                                    {
                                        //if we are going the speed 10 and the target is going 20... the new speed will be %50  ( 20 / 10) 
                                        curSpeedMod = Math.Min(curSpeedMod, targetSpeed / model.MoveSpeedFeetPerSecond);
                                    });
                                }
                            }


                            // Example: with MaxDistance 10 the move range is 5, so a follower 30
                            // feet away is sent to a point projected 5 feet from the aim point
                            // along this angle, not onto the aim point itself.
                            float angleToTarget = pathToPos.Value.YAngleTo(curPos.Value);
                            Vec3 pos = pathToPos.Value;
                            if (distToPathTo > pathingTargetMoveRange)
                            {
                                pos = pathToPos.Value.Project(angleToTarget, pathingTargetMoveRange);
                            }

                            //tell the mob to move towards the position we calculated
                            DoMobileMove(MobileMovementType.PlayerMove, curPos.Value, pos, true, true, curSpeedMod, true, false);
                        }
                        else if (!targetIsMoving)
                        {
                            //if we are already close and the target isnot moving just attack
                            StopMoving();
                        }
                    }

                    // Remembered for the next tick's stop check at the top of this method.
                    pathingTargetIsMoving = targetIsMoving;
                }
                else
                    pathingTarget = null;
            }
        }

        public override void Update()
        {
            UpdatePathToTarget();
        }

        /// <summary>
        /// Applies a client click-to-move or stop. The move is ignored while a forced move is still
        /// running or client movement is blocked. Otherwise any pending script arrival and any
        /// follow mode are cancelled, and the object either snaps to a stop position or its path
        /// goes to DoPlayerMove after the client's claimed start is checked against the server
        /// position.
        /// </summary>
        private void HandlePlayerMove(SubmoduleMessage _message)
        {
            PlayerMoveMessage msg = _message as PlayerMoveMessage;
            MobileMovementType moveType = MobileMovementType.PlayerMove;

            bool ignoreMove = false;
            
            // A forced move takes priority over client input only while it is still in progress.
            objectHandle.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel model) =>
            {
                if (model.ForcePlayer)
                    ignoreMove = model.IsMoving;
            });

            if (!ignoreMove)
            {
                objectHandle.ExecuteReadOnly<MobileComponentModel>((MobileComponentModel model) =>
                {
                    if (model.BlockClientMovement)
                    {
                        ignoreMove = true;
                    }
                });
            }

            if (ignoreMove)
                return;

            //the move we are receiving means we can't have arrived at our destination, therefore treat us as if we stopped moving.
            if (pendingArrivedIdentifier != "" && ObjectHelpers.IsMoving(objectHandle))
                SendArrived(false, pendingArrivedIdentifier);

            // Cleared unconditionally, so a player move never inherits a script move's arrival
            // identifier.
            pendingArrivedIdentifier = "";

            Vec3? curPosition = ObjectHelpers.GetWorldPosition(objectHandle);
            
            //Stop our position update onn any player move if we were previously pathing
            //Just for safety
            if (pathingTarget != null)
            {
                // Sends PathingInterrupted and clears pathingTarget, ending follow mode.
                SendPlayerMoveInturrupted();
            }


            // No path means the client stopped; the server decides where the stop happens.
            if (msg.Path == null || msg.Path.Length == 0)
            {
                // A client stop keeps the server's current facing; only the position can come from
                // the client.
                float rotation = ObjectHelpers.GetFacing(objectHandle);
                Vec3 pos = msg.StartPos;
                bool force = false;
                
                //Check our server side position compared to our client side and if it's bad 
                //correct (this occurs when our click to move happens after a combat round so we need to fix) (bad clicks would otherwise end up at the server position!))
                if (curPosition != null)
                {
                    // Squared 2D distance is compared against the squared tolerance, avoiding a
                    // square root. Example: tolerance 5 allows a squared distance up to 25.
                    float distanceSq = curPosition.Value.Distance2Squared(msg.StartPos);
                    //Log any major corrections we make
                    if (distanceSq > GameplayModule.ServerInstance.Settings.HackProtection.PlayerPositionTolerance * GameplayModule.ServerInstance.Settings.HackProtection.PlayerPositionTolerance)
                    {
                        // Identity fields default to Unknown when no user is attached, so the log
                        // line can always be built.
                        var user = objectHandle.GetAttachedUser();

                        string userid = user != null ? user.UserId : "Unknown";
                        string charName = "Unknown";
                        string ip = user != null ? user.IPAddress : "Unknown";

                        ObjectHandle.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) =>
                        {
                            if (model.Name != null)
                                charName = model.Name;
                        });


                        // Writes one JSON-shaped line to the security log with region, character
                        // name and id, user id, IP address, Unix timestamp, the speedhack type and
                        // the squared distance.
                        using (var log = new DebugLogScope("security"))
                        {
                            string info = String.Format(
                                "{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                                GameplayModule.ServerInstance.Settings.RegionAddress,
                                charName,
                                ObjectHandle.ObjectId,
                                userid,
                                ip,
                                DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                                "speedhack",
                                 "SPEEDHACK PROTECTION Correcting player position." + "Distance Squared " + distanceSq.ToString());

                            CoreUtil.ShardEngineDebug.DebugLog(TraceEventType.Information, info);
                        }
                        

                        // The server position replaces the client's, and ForcePlayer marks the
                        // update as a forced correction.
                        pos = curPosition.Value;
                        force = true;
                    }

                    //double check server position is actually passable, if not bump a bit
                    if(GameplayCollision.IsPassable(curPosition.Value) && GameplayCollision.PathTo(curPosition.Value, msg.StartPos) == null)
                    {
                        var user = objectHandle.GetAttachedUser();
                        
                        pos = curPosition.Value;
                        force = true;
                        ShardEngineDebug.DebugLog(TraceEventType.Warning, "Stop Check: Client position is invalid, Bumping. (2) Server: " + curPosition.Value.X + "," + curPosition.Value.Z + " - Client: " + msg.StartPos.X + "," + msg.StartPos.Z);
                    }
                }

                // Path null ends any current path at the chosen position, and the StopMoving event
                // is queued right after.
                parentRef.ExecuteComponentUpdate(objectHandle, new MobilePositionComponentUpdateRequest()
                {
                    Origin = pos,
                    FacingAngle = rotation,
                    ForcePlayer = force,
                    Path = null

                });

               
                parentRef.EnqueueMessage(new AddScheduledEventRequest() { Event = new ScriptEngineScheduledEvent() { EventType = LuaEventType.StopMoving } });
            }
            else
            {
                // With no server position known, the path is dropped without any update.
                if (curPosition != null)
                {
                    //Check our server side position compared to our client side and if it's bad 
                    //correct (this occurs when our click to move happens after a combat round so we need to fix) (bad clicks would otherwise end up at the server position!))
                    bool isValid = false;
                   
                        float distanceSq = curPosition.Value.Distance2Squared(msg.StartPos);
                        //Log any major corrections we make
                        if (distanceSq > GameplayModule.ServerInstance.Settings.HackProtection.PlayerPositionTolerance * GameplayModule.ServerInstance.Settings.HackProtection.PlayerPositionTolerance)
                        {
                            var user = objectHandle.GetAttachedUser();

                            string userid = user != null ? user.UserId : "Unknown";
                            string charName = "Unknown";
                            string ip = user != null ? user.IPAddress : "Unknown";

                            ObjectHandle.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) =>
                            {
                                if (model.Name != null)
                                    charName = model.Name;
                            });


                            using (var log = new DebugLogScope("security"))
                            {
                                string info = String.Format(
                                    "{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                                    GameplayModule.ServerInstance.Settings.RegionAddress,
                                    charName,
                                    ObjectHandle.ObjectId,
                                    userid,
                                    ip,
                                    DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                                    "speedhack",
                                     "SPEEDHACK PROTECTION Correcting player position." + "Distance Squared " + distanceSq.ToString());

                                CoreUtil.ShardEngineDebug.DebugLog(TraceEventType.Information, info);
                            }

                            isValid = true;
                        }

                    //double check server and client positions are valid
                    //If the server isn't valid we arnt either, bump it a bit
                        if (!isValid && (!GameplayCollision.IsPassable(curPosition.Value) || GameplayCollision.PathTo(curPosition.Value, msg.StartPos) != null))
                            DoPlayerMove(moveType, msg.StartPos, msg.Path, msg.Speed);
                        else
                        {
                            ShardEngineDebug.DebugLog(TraceEventType.Information, "ProcessMoveTopLevel: Client position is invalid, Bumping. Server: " + curPosition.Value.X + "," + curPosition.Value.Z + " - Client: " + msg.StartPos.X + "," + msg.StartPos.Z);

                            // On rejection the object is placed at its old path's node given by
                            // GetCurPathIndex, or at the server position when there is no old
                            // path, and is stopped there.
                            PathElement[] oldpath = null;
                            objectHandle.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel model) =>
                            {
                                oldpath = model.Path;
                            });

                            Vec3 startPos = curPosition.Value;

                            if (oldpath != null && oldpath.Length != 0)
                            {
                                uint curPathIndex = 0;
                                MobilePositionComponentModel.GetCurPathIndex(oldpath, out curPathIndex);

                                startPos = oldpath[curPathIndex].NodePos;
                            }


                            //Update our position to be our start position and stop moving
                            parentRef.ExecuteComponentUpdate(objectHandle, new MobilePositionComponentUpdateRequest()
                            {
                                Origin = startPos,
                                ForcePlayer = true,
                                Path = null

                            });

                            parentRef.EnqueueMessage(new AddScheduledEventRequest() { Event = new ScriptEngineScheduledEvent() { EventType = LuaEventType.StopMoving } });
                        }
                }
            }
        }

        /// <summary>
        /// Runs a script-issued move: ends follow mode, settles any arrival owed by the move being
        /// interrupted, then either stops (no destination) or records the new arrival identifier
        /// and calls DoMobileMove.
        /// </summary>
        private void HandleMobileMove(SubmoduleMessage _message)
        {
            MobileMoveMessage msg = _message as MobileMoveMessage;

            //now that a script has taken account command of us we need to release control 
            pathingTarget = null;

            //if we are currently moving(meaning this move will result in canceling a pending arrival event)
            if (ObjectHelpers.IsMoving(objectHandle))
            {
                //check to see if the pending dest end up in an unpassable position, if so signal that we have arrived, cant do anything!
                if (!GameplayCollision.IsPassable(msg.StartPos))
                {
                    // Reports failure on the new move's own identifier and returns before
                    // pendingArrivedIdentifier is replaced, so the older pending identifier stays
                    // as it was.
                    SendArrived(false, msg.ArrivedEventIdentifier);
                    return;
                }

                //the move we are receiving means we can't have arrived at our destination, therefore treat us as if we stopped moving.
                if (pendingArrivedIdentifier != "" && ObjectHelpers.IsMoving(objectHandle))
                    SendArrived(false, pendingArrivedIdentifier);
            }

            

            // A null destination acts as a stop command; StopMoving also clears
            // pendingArrivedIdentifier.
            if (!msg.DestPos.HasValue)
            {
                StopMoving();
                return;
            }

            // Set before DoMobileMove so that every Arrived event it schedules or sends carries
            // this move's identifier.
            pendingArrivedIdentifier = msg.ArrivedEventIdentifier;

            DoMobileMove(msg.MovementType,
                         msg.StartPos,
                         msg.DestPos.Value, //it's already verified destpos has a value above
                         msg.ShouldPath,
                         msg.ForcePlayer,
                         msg.MoveSpeedModifier,
                         false,
                         msg.MoveToClosestLoc,
                         msg.NearestNodeSearchRadius);
        }

        /// <summary>
        /// Starts, changes or ends follow mode. A message naming the current target with the same
        /// MaxDistance is ignored, so a new speed modifier alone does not take effect.
        /// </summary>
        private void HandleMobilePathToTargetMessage(SubmoduleMessage _message)
        {
            MobilePathToTargetMessage msg = _message as MobilePathToTargetMessage;
            if (msg.PathTarget != pathingTarget || ((msg.PathTarget != null) && (msg.MaxDistance != pathingTargetMaxDistance)))
            {
                if (msg.PathTarget != null)
                {
                    //If we are changing targets send a arrived(false) if we are moving
                    //the move we are receiving means we can't have arrived at our destination, therefore treat us as if we stopped moving.
                    if (pendingArrivedIdentifier != "" && ObjectHelpers.IsMoving(objectHandle))
                        SendArrived(false, pendingArrivedIdentifier);

                    pendingArrivedIdentifier = "";
                    pathingTarget = msg.PathTarget;
                    pathingTargetSpeedMod = msg.MoveSpeedModifier;
                    // Example: MaxDistance 10 gives a move range of 5, so each follow step stops 5
                    // feet short of the aim point while farther than that.
                    pathingTargetMoveRange = msg.MaxDistance / 2f;
                    pathingTargetMaxDistance = msg.MaxDistance;
                    // Reset so the first tick does not run the target-stopped check from a
                    // previous target's state.
                    pathingTargetIsMoving = false;
                    pathingTargetArrivedSent = false;
                    parentRef.ForceUpdate();

                }
                else
                {
                    //we switched target so remove our pathing modifier
                    if (pathingTarget != null)
                        pathingTarget = msg.PathTarget;
                    else
                        pathingTarget = msg.PathTarget;
                }
            }
        }

        /// <summary>
        /// Turns a client path into timed PathElements. The speed modifier is capped at the
        /// server's MaxMoveSpeedModifier, each leg is checked for a route, and the running length
        /// is checked against CollisionPathMap.c_maxPathDistance. Arrived, StopMoving and, if newly
        /// moving, StartMoving are scheduled at the final node's arrival time. An over-long path
        /// returns with no update, and an unreachable first leg yields a null path forced back to
        /// the last valid position.
        /// </summary>
        private void DoPlayerMove(MobileMovementType _moveType, Vec3 _startPos, Vec2[] _path, float _speedModifier)
        {
            // A null or empty path does nothing.
            if (_path != null && _path.Length > 0)
            {
                ulong startTime = ShardsSimulationTime.TimeMS;

                
                float? newFacingAngle = null;
                ulong lastNodeArrivalTimeMS = 0;

                float speedMFS = 0.0f;
                float maxMoveSpeedModifier = float.MaxValue;

                bool wasMoving = false;

                //pending old path
                PathElement[] oldpath = null;

                // Reads .Value directly; HandlePlayerMove only calls this after checking that the
                // server position is known.
                Vec3 updateStartPosition = ObjectHelpers.GetWorldPosition(objectHandle).Value;

                objectHandle.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel model) =>
                {
                    wasMoving = model.IsMoving;
                    oldpath = model.Path;
                });

                objectHandle.ExecuteReadOnly<MobileComponentModel>((MobileComponentModel model) =>
                {
                    // Node times use the modifier as capped below to the server's allowance.
                    speedMFS = model.MoveSpeedFeetPerSecond * Math.Min(_speedModifier, model.MaxMoveSpeedModifier);
                    maxMoveSpeedModifier = model.MaxMoveSpeedModifier;
                });


                // Example: a client sending 1.5 against a maximum of 1.2 is logged and stored as
                // 1.2; node times already use the capped value.
                if (_speedModifier > maxMoveSpeedModifier)
                {

                    var user = objectHandle.GetAttachedUser();

                    string userid = user != null ? user.UserId : "Unknown";
                    string charName = "Unknown";
                    string ip = user != null ? user.IPAddress : "Unknown";

                    ObjectHandle.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) =>
                    {
                        if (model.Name != null)
                            charName = model.Name;
                    });


                    using (var log = new DebugLogScope("security"))
                    {
                        string info = String.Format(
                            "{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                            GameplayModule.ServerInstance.Settings.RegionAddress,
                            charName,
                            ObjectHandle.ObjectId,
                            userid,
                            ip,
                            DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                            "speedhack",
                             "Client speed modifier greater than server allowance, capping speed modifier to server known value. Sent value of " + _speedModifier.ToString());

                        CoreUtil.ShardEngineDebug.DebugLog(TraceEventType.Information, info);
                    }


                    _speedModifier = maxMoveSpeedModifier;
                }




                // Each arrival time is computed by CalculateArrivalTimeMS from the previous
                // arrival, the leg's endpoints and speedMFS, so times accumulate along the path.
                List<PathElement> pathList = new List<PathElement>();
                // The node walk starts from the client's claimed start, not the server position.
                Vec2 lastNode = new Vec2(_startPos);

                ulong lastTime = startTime;

                float distance = 0f;
                bool correctPath = true;
                // The origin sent with the update; it stays the server position unless a rejected
                // first leg moves it to the old path's current node.
                Vec3 lastValidPos = new Vec3(updateStartPosition);
                bool validatePath = false;

                /////////////////////lets test playing back the update start plus first node if there is one/////
                if (oldpath != null)
                {
                    lastNodeArrivalTimeMS = MobilePositionComponentModel.CalculateArrivalTimeMS(lastTime, new Vec2(updateStartPosition.X, 0.0f, updateStartPosition.Z), lastNode, speedMFS);
                    PathElement newNode = new PathElement()
                    {
                        NodePos = new Vec3(lastNode.X, 0.0f, lastNode.Z),
                        ServerArrivalTimeMS = lastNodeArrivalTimeMS
                    };
                    newFacingAngle = new Vec2(updateStartPosition).YAngleTo(lastNode);

                    // This prepended leg counts toward the length limit.
                    distance += new Vec2(updateStartPosition).Distance(lastNode);

                    //If were too far bail out, stop speed hacking!!
                    if (distance > CollisionPathMap.c_maxPathDistance)
                    {
                        var user = objectHandle.GetAttachedUser();

                        string userid = user != null ? user.UserId : "Unknown";
                        string charName = "Unknown";
                        string ip = user != null ? user.IPAddress : "Unknown";

                        ObjectHandle.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) =>
                        {
                            if (model.Name != null)
                                charName = model.Name;
                        });


                        using (var log = new DebugLogScope("security"))
                        {
                            string info = String.Format(
                                "{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                                GameplayModule.ServerInstance.Settings.RegionAddress,
                                charName,
                                ObjectHandle.ObjectId, 
                                userid,
                                ip,
                                DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                                "speedhack",
                                 "SPEEDHACK PROTECTION Click to move greater than max distance, ignoring move. Distance calculated of " + distance.ToString());

                            CoreUtil.ShardEngineDebug.DebugLog(TraceEventType.Information, info);
                        }



                        return;
                    }
                    else if (GameplayCollision.PathTo(new Vec3(updateStartPosition.X, 0.0f, updateStartPosition.Z), newNode.NodePos) == null)
                    {
                        //send a stop move if this is just ste first element but we've going to bump the position a bit
                        ShardEngineDebug.DebugLog(TraceEventType.Information, "Append Client path location is invalid, Bumping. Server Start: " + updateStartPosition.X + "," + updateStartPosition.Z + " - Client Start: " + newNode.NodePos.X + "," + newNode.NodePos.Z);

                        pathList = null;

                        validatePath = true;
                        // With an empty old path, lastValidPos stays the server position.
                        if (oldpath.Length != 0)
                        {
                            uint curPathIndex = 0;
                            MobilePositionComponentModel.GetCurPathIndex(oldpath, out curPathIndex);

                            lastValidPos = oldpath[curPathIndex].NodePos;
                        }

                        correctPath = false;
                    }

                    if (correctPath)
                    {
                        lastTime = lastNodeArrivalTimeMS;

                        pathList.Add(newNode);
                    }
                }


              
                if (correctPath)
                {
                    // Client nodes are checked in order; a leg with no route stops the loop,
                    // keeping the nodes before it if there are any.
                    foreach (Vec2 newPos in _path)
                    {
                        lastNodeArrivalTimeMS = MobilePositionComponentModel.CalculateArrivalTimeMS(lastTime, lastNode, newPos, speedMFS);
                        PathElement newNode = new PathElement()
                        {
                            NodePos = new Vec3(newPos.X, 0.0f, newPos.Z),
                            ServerArrivalTimeMS = lastNodeArrivalTimeMS
                        };
                        newFacingAngle = lastNode.YAngleTo(newPos);

                        distance += lastNode.Distance(newPos);



                        // Y is flattened to 0 for both the route check and the stored nodes.
                        if (GameplayCollision.PathTo(new Vec3(lastNode.X, 0.0f, lastNode.Z), newNode.NodePos) == null)
                        {
                            ShardEngineDebug.DebugLog(TraceEventType.Information, "Client path location is invalid, Bumping. Start: " + lastNode.X + "," + lastNode.Z + " - End: " + newNode.NodePos.X + "," + newNode.NodePos.Z + " PC: " + pathList.Count);

                            //If we're bumped, dont add this node, just delete the path and we'll end up putting everyone at a stop point.
                            if (pathList.Count != 0)
                            {
                                break; //break out of path
                            }

                            // Nothing usable was accepted, so the path is nulled and the update
                            // forces the object to lastValidPos.
                            pathList = null;

                            validatePath = true;

                            break;
                        }

                        // Example: legs of 40 and 70 feet give a running total of 110; if that
                        // exceeds c_maxPathDistance, the whole move is dropped without any update,
                        // even though earlier nodes passed.
                        if (distance > CollisionPathMap.c_maxPathDistance)
                        {

                            var user = objectHandle.GetAttachedUser();

                            string userid = user != null ? user.UserId : "Unknown";
                            string charName = "Unknown";
                            string ip = user != null ? user.IPAddress : "Unknown";

                            ObjectHandle.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) =>
                            {
                                if (model.Name != null)
                                    charName = model.Name;
                            });


                            using (var log = new DebugLogScope("security"))
                            {
                                string info = String.Format(
                                    "{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                                    GameplayModule.ServerInstance.Settings.RegionAddress,
                                    charName,
                                    ObjectHandle.ObjectId,
                                    userid,
                                    ip,
                                    DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                                    "speedhack",
                                     "SPEEDHACK PROTECTION Appending path greater than max path distance, ignoring move. Distance calculated of " + distance.ToString());

                                CoreUtil.ShardEngineDebug.DebugLog(TraceEventType.Information, info);
                            }


                            return;
                        }
                        pathList.Add(newNode);

                        lastNode = newPos;
                        lastTime = lastNodeArrivalTimeMS;
                    }
                }

                PathElement[] newPath = null;

                // An empty list becomes null, so the update clears the path instead of storing an
                // empty one.
                if (pathList != null && pathList.Count > 0)
                {
                    newPath = pathList.ToArray();
                }


                // ForcePlayer carries validatePath, so only corrected moves are sent as forced.
                parentRef.ExecuteComponentUpdate(objectHandle, new MobilePositionComponentUpdateRequest()
                {
                    MovementType = _moveType,
                    Origin = lastValidPos,
                    Path = newPath,
                    FacingAngle = newFacingAngle,
                    StartTimeMS = startTime,
                    ForcePlayer = validatePath,
                    MoveSpeedModifier = _speedModifier
                });

                // Events are only scheduled when a path exists; a forced correction with no path
                // sends none here.
                if (newPath != null)
                {
                    // Arrived(true) and StopMoving are both timed to the final node's arrival;
                    // Arrived carries the current pendingArrivedIdentifier.
                    parentRef.EnqueueMessage(new AddScheduledEventRequest()
                    {
                        Event = new ScriptEngineScheduledEvent()
                        {
                            StartTimeMS = lastNodeArrivalTimeMS,
                            EventType = LuaEventType.Arrived,
                            HandlerArgs = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(true) }),
                            EventIdentifier = pendingArrivedIdentifier
                        }
                    });

                    parentRef.EnqueueMessage(new AddScheduledEventRequest()
                    {
                        Event = new ScriptEngineScheduledEvent()
                        {
                            StartTimeMS = lastNodeArrivalTimeMS,
                            EventType = LuaEventType.StopMoving
                        }
                    });

                    // StartMoving is only raised when the object was idle, so replacing a running
                    // path does not repeat it.
                    if(!wasMoving)
                    {
                        parentRef.EnqueueMessage(new AddScheduledEventRequest()
                        {
                            Event = new ScriptEngineScheduledEvent()
                            {
                                EventType = LuaEventType.StartMoving,
                                HandlerArgs = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create<double>(_speedModifier) })
                            }
                        });
                    }
                }
            }
        }

        

        /// <summary>
        /// Builds a server-driven move, either along a PathTo route (_shouldPath) or as one
        /// straight segment clipped by collision, then sends the update and schedules Arrived(true)
        /// at the final arrival time. Failures report Arrived(false) for pendingArrivedIdentifier,
        /// except a failed route search during follow mode, which returns silently and is tried
        /// again on the next tick.
        /// </summary>
        private void DoMobileMove(MobileMovementType _moveType, Vec3 _startPos, Vec3 _destPos, bool _shouldPath, bool _forcePlayer, float _speedModifier, bool _isPathToTarget, bool _moveAsCloseAsPossible = false, int _nodeSearchRadius = 3)
        {
            ulong startTime = ShardsSimulationTime.TimeMS;
            float? newFacingAngle = null;
            Vec3 start = _startPos;
            ulong lastNodeArrivalTimeMS = 0;
            

            //Don't path to the same starting point bailed
            if (_destPos.Distance(start) < .0001)
            {
                SendArrived(true, pendingArrivedIdentifier);
                return;
            }


            

                #region Move Validation
            float speedMFS = 0f;
            MobileFrozenState frozenState = MobileFrozenState.NotFrozen;
            

            bool wasMoving = false;

            objectHandle.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel model) =>
            {
                frozenState = model.FrozenState;
                wasMoving = model.IsMoving;
            });

            objectHandle.ExecuteReadOnly<MobileComponentModel>((MobileComponentModel model) =>
            {
                // Unlike DoPlayerMove, the modifier here is not capped by MaxMoveSpeedModifier.
                speedMFS = model.MoveSpeedFeetPerSecond * _speedModifier;
            });

            // A frozen mobile only moves when the move is forced.
            if (frozenState != MobileFrozenState.NotFrozen && !_forcePlayer)
            {
                SendArrived(false, pendingArrivedIdentifier);
                return;
            }

            #endregion

            PathElement[] newPath = null;

            if (_shouldPath)
            {
                #region PathTo
                IEnumerable<Vec2> path = null;
                using (new FrameTimeScope("PathTo"))
                {
                    // Nearby mobiles from nearbyMobSearcher are passed together with the follow
                    // flag, wasMoving, the move-as-close-as-possible option and the node search
                    // radius (default 3).
                    path = GameplayCollision.PathTo(start, _destPos, ObjectDatabase.Instance.Search(nearbyMobSearcher, objectHandle),
                        _isPathToTarget, objectHandle, wasMoving, _moveAsCloseAsPossible, _nodeSearchRadius);

                    if (path == null && _isPathToTarget)
                    {
                        return;
                    }
                }
                
                //If not path found stop our moving we can't get to the destination, send a arrived false and bail
                if (path == null || !path.Any())
                {
                    // The object is left at start, facing the unreachable destination, with no
                    // path.
                    parentRef.ExecuteComponentUpdate(objectHandle, new MobilePositionComponentUpdateRequest()
                    {
                        Origin = start,
                        FacingAngle =  start.YAngleTo(_destPos),
                        Path = null

                    });

                    if (wasMoving)
                    {
                        parentRef.EnqueueMessage(new AddScheduledEventRequest() { Event = new ScriptEngineScheduledEvent() { EventType = LuaEventType.StopMoving } });
                    }

                    SendArrived(false, pendingArrivedIdentifier);

                    pendingArrivedIdentifier = "";
                    return;
                }
                
                //Set us back to not sent for this new move
                pathingTargetArrivedSent = false;

                //Build the new path

                List<PathElement> pathList = new List<PathElement>();
                Vec2 lastNode = new Vec2(start);
                ulong lastTime = startTime;
                uint numLoops = 0;
                foreach (Vec2 newPos in path)
                {
                    lastNodeArrivalTimeMS = MobilePositionComponentModel.CalculateArrivalTimeMS(lastTime, lastNode, newPos, speedMFS);

                    // Nodes keep the start's height; only X and Z come from the route.
                    pathList.Add(new PathElement
                    {
                        NodePos = new Vec3(newPos.X, start.Y, newPos.Z),
                        ServerArrivalTimeMS = lastNodeArrivalTimeMS
                    });

                    // After the loop this holds the facing of the last leg.
                    newFacingAngle = lastNode.YAngleTo(newPos);

                    lastNode = newPos;
                    lastTime = lastNodeArrivalTimeMS;
                    numLoops++;
                }

                newPath = pathList.ToArray();

                #endregion
            }
            else
            {
                #region Path To Location

                
                #region Evaluate Path Length
                // Without pathing, the straight segment from start to destination is tested
                // against collision and nearby mobiles.
                Vec2 desiredPositionWrapped = new Vec2(start);
                Vec2 destPositionWrapped = new Vec2(_destPos);

                Vec2 actualPos = GameplayCollision.EvaluatePathSegment(desiredPositionWrapped, destPositionWrapped, ObjectHandle, ObjectDatabase.Instance.Search(nearbyMobSearcher, objectHandle));

                // No progress is possible at all, so the move fails and the identifier is cleared.
                if (actualPos == desiredPositionWrapped)
                {
                    SendArrived(false, pendingArrivedIdentifier);
                    pendingArrivedIdentifier = "";
                    return;
                }
                else if (actualPos != destPositionWrapped)
                {
                    // Blocked part way, the end is pulled back by the object's BodyOffset.
                    // Example: blocked 10 feet along with BodyOffset 2 gives (10 - 2) / 10 = 0.8,
                    // so the destination is 80% of the way to the blocking point.
                    float fullDist = desiredPositionWrapped.Distance(actualPos);
                    float reducedDist = fullDist - ((float)ObjectHelpers.GetSharedObjectProperty<double>(ObjectHandle, "BodyOffset"));
                    float percentDecr = reducedDist / fullDist;

                    _destPos = new Vec3(desiredPositionWrapped.LerpTo(actualPos, percentDecr));
                }
                #endregion

                #region End Position
                // A single node, timed from now over the straight distance at speedMFS.
                lastNodeArrivalTimeMS = MobilePositionComponentModel.CalculateArrivalTimeMS(startTime, new Vec2(start), new Vec2(_destPos), speedMFS);

                newPath = new PathElement[]
                {
                    new PathElement
                    {
                        NodePos = _destPos,
                        ServerArrivalTimeMS = lastNodeArrivalTimeMS
                    }
                };

                // SwitchPlayers moves leave FacingAngle null in the update.
                if (_moveType != MobileMovementType.SwitchPlayers)
                {
                    newFacingAngle = start.YAngleTo(_destPos);
                }
                #endregion
                
                #endregion

            }

            #region Send Message
            parentRef.ExecuteComponentUpdate(objectHandle, new MobilePositionComponentUpdateRequest()
            {
                MovementType = _moveType,
                Origin = start,
                Path = newPath,
                FacingAngle = newFacingAngle,
                StartTimeMS = startTime,
                ForcePlayer = _forcePlayer,
                MoveSpeedModifier = _speedModifier
            });

            // Unlike DoPlayerMove, no StopMoving event is scheduled here.
            parentRef.EnqueueMessage(new AddScheduledEventRequest()
            {
                Event = new ScriptEngineScheduledEvent()
                {
                    StartTimeMS = lastNodeArrivalTimeMS,
                    EventType = LuaEventType.Arrived,
                    HandlerArgs = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(true) }),
                    EventIdentifier = pendingArrivedIdentifier
                }
            });
            
            if (!wasMoving)
            {
                parentRef.EnqueueMessage(new AddScheduledEventRequest()
                {
                    Event = new ScriptEngineScheduledEvent()
                    {
                        EventType = LuaEventType.StartMoving,
                        HandlerArgs = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create<double>(_speedModifier) })
                    }
                });
            }
            #endregion

        }

        /// <summary>
        /// Sends an Arrived event with the result at once when an identifier is given; while
        /// following, only the first call after a reset sends. The sent flag is set even when
        /// nothing was enqueued, so an empty identifier also uses up the one allowed send.
        /// </summary>
        private void SendArrived(bool _success, string _eventIdentifier)
        {
            //not if this is a updated path
            if (pathingTarget != null && pathingTargetArrivedSent == true)
                return;

            //Dont send if its not there
            if (_eventIdentifier != null && _eventIdentifier != "")
            {
                parentRef.EnqueueMessage(new AddScheduledEventRequest()
                {
                    Event = new ScriptEngineScheduledEvent()
                    {
                        EventType = LuaEventType.Arrived,
                        HandlerArgs = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(_success) }),
                        EventIdentifier = _eventIdentifier
                    }
                });
            }
                

            pathingTargetArrivedSent = true;
        }

        /// <summary>
        /// Raises PathingInterrupted for scripts and ends follow mode; does nothing when not
        /// following.
        /// </summary>
        private void SendPlayerMoveInturrupted()
        {
            //we hit a player who has moved and han't issued a click through this script. 
            //Since the player has moved and we move in chunks the server can't track where the player is, inform player scripts
            if (pathingTarget == null)
                return;

            //Always sending this if we are trying to path even if we aren't moving. This is so we can actually stop our skill
            parentRef.EnqueueMessage(new AddScheduledEventRequest()
            {
                Event = new ScriptEngineScheduledEvent()
                {
                    EventType = LuaEventType.PathingInterrupted,
                }
            });

            pathingTarget = null;
        }

        /// <summary>
        /// Halts at the current world position and facing with ForcePlayer set, clears any owed
        /// arrival without reporting it, and raises StopMoving. Used by follow mode and by a script
        /// move with no destination.
        /// </summary>
        private void StopMoving()
        {
            pendingArrivedIdentifier = "";
            float? rotation = ObjectHelpers.GetFacing(objectHandle);
            parentRef.ExecuteComponentUpdate(objectHandle, new MobilePositionComponentUpdateRequest()
            {
                Origin = ObjectHelpers.GetWorldPosition(objectHandle),
                FacingAngle = rotation,
                ForcePlayer = true,
                Path = null
            });

            parentRef.EnqueueMessage(new AddScheduledEventRequest() { Event = new ScriptEngineScheduledEvent() { EventType = LuaEventType.StopMoving } });

        }
    }
}
