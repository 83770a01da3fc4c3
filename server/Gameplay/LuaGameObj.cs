/*
 * Exposes one game object, identified only by its numeric id, to Lua scripts as a GameObj value.
 * Most methods first turn the id into a ThreadSafeObjectHandle through GetObjectHandle. They then
 * read a component model inside an ExecuteReadOnly callback that copies values into locals, or
 * apply a change synchronously through ActiveScriptComponent.ExecuteComponentUpdate, or enqueue a
 * message on the object, the object database or the attached user. ActiveVM and
 * ActiveScriptComponent are read from LuaVM's static state at call time, so these calls only work
 * while a script VM is active. Equality and hashing use the id alone, so separate wrappers for the
 * same object compare equal.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using CoreUtil;
using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;
using static CoreUtil.ShardShared;
using Gameplay.ObjectDatabaseSearch;
using Gameplay.PublicLua;
using NLua;
using ProtoBuf;
using ServerShared;
using ShardsInternalMessages;
using ShardsMessages;

#endregion

namespace Gameplay
{
    /// <summary>
    /// Registered for Lua under the name GameObj. The protobuf contract has one member, the id, so
    /// a serialized GameObj carries no component state, only the id used to look the object up
    /// again.
    /// </summary>
    [LuaClass(Name = "GameObj")]
    [ProtoContract]
    [Obfuscation(Feature = "-rename")]
    public class LuaGameObj
    {
        /// <summary>
        /// The only state of the wrapper and protobuf field 1. Every lookup in this class starts
        /// from this value, and nothing after construction changes it.
        /// </summary>
        [ProtoMember(1)] 
        private ulong id;

        /// <summary>
        /// Read-only view of the id. With no setter, a wrapper always refers to the same object for
        /// its whole life, which Equals and GetHashCode rely on.
        /// </summary>
        public ulong Id
        {
            get { return id; }
        }

        /// <summary>
        /// Reads LuaVM's static active VM rather than anything tied to this object, so log source
        /// locations and stack traces come from whichever script is running the call. Hidden from
        /// Lua.
        /// </summary>
        [LuaHide]
        public LuaVM ActiveVM
        {
            get { return LuaVM.ActiveVM; }
        }

        /// <summary>
        /// The script component of the running VM, not necessarily of this object. Every
        /// ExecuteComponentUpdate in this class goes through it, even when the handle being updated
        /// belongs to another object.
        /// </summary>
        [LuaHide]
        public ScriptEngineComponent ActiveScriptComponent
        {
            get { return LuaVM.ActiveScriptComponent; }
        }

        /// <summary>
        /// Leaves the id at 0. GetObjectHandle looks up 0 like any other id, so methods on such a
        /// wrapper act on whatever the database returns for 0, or on the empty handle.
        /// </summary>
        public LuaGameObj()
        {
            id = 0;
        }

        /// <summary>
        /// Wraps an existing object id; this is the constructor most methods here use when they
        /// hand objects back to Lua.
        /// </summary>
        public LuaGameObj(ulong _id)
        {
            id = _id;
        }

        /// <summary>
        /// Takes the id out of a live handle; the handle itself is not kept, so every later call
        /// looks the object up again by id.
        /// </summary>
        internal LuaGameObj(ThreadSafeObjectHandle _handle)
        {
            id = _handle.ObjectId;
        }


        /// <summary>
        /// Always reports false for every GameObj.
        /// </summary>
        public bool IsPermanent()
        {
            return false;
        }

        /// <summary>
        /// Formats the id for logs and Lua tostring, for example id 42 gives "GameObj #42".
        /// </summary>
        public override String ToString()
        {
            return "GameObj #" + Id;
        }

        #region Equality-Methods - VITAL to NOT breaking lua and mixing up objects due of reference semantics.

        /// <summary>
        /// The as cast turns any non-GameObj argument into null, which the typed overload below
        /// rejects, so a GameObj never equals a plain number or string.
        /// </summary>
        [LuaHide]
        public override bool Equals(object obj)
        {
            var objInstance = obj as LuaGameObj;

            return Equals(objInstance);
        }

        /// <summary>
        /// A null argument gives false, the same instance gives true, and otherwise only the ids
        /// are compared. Two wrappers built separately for id 7 are therefore equal, which keeps
        /// Lua comparisons and table keys consistent.
        /// </summary>
        [LuaHide]
        public bool Equals(LuaGameObj other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
                return true;

            return Id == other.Id;
        }

        /// <summary>
        /// Hashes the id alone so the hash agrees with Equals: equal wrappers always share a hash
        /// code and land in the same dictionary bucket.
        /// </summary>
        [LuaHide]
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region Script-Engine-Methods

        /// <summary>
        /// Reads the attached module names from the ScriptEngineModel. A null or empty name is
        /// logged and gives false, and so does a read that ExecuteReadOnly reports as not
        /// performed.
        /// </summary>
        public bool HasModule(string _moduleName)
        {
            if (_moduleName == null || _moduleName.Equals(string.Empty))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameObj::HasModule] Module name cannot be empty");
                return false;
            }

            var objChecked = GetObjectHandle();

            var hasModule = false;

            // Verify that the target object doesn't already have this module.
            if (!objChecked.ExecuteReadOnly<ScriptEngineModel>(model =>
            {
                hasModule = model.AttachedModules.Contains(_moduleName);
            }))
            {
                return false;
            }

            return hasModule;
        }

        /// <summary>
        /// Starts from an empty proxy so callers always get a table. If the ScriptEngineModel read
        /// runs, the result is replaced by a Lua array of the attached module names.
        /// </summary>
        public LuaTableProxy GetAllModules()
        {
            var result = new LuaTableProxy();
            GetObjectHandle().ExecuteReadOnly<ScriptEngineModel>(model =>
            {
                result = model.AttachedModules.ToLuaArray();
            });
            return result;
        }

        /// <summary>
        /// Validates the name, makes sure a ScriptEngineModel exists, rejects a module already
        /// listed, and then only queues an AttachModuleRequest. A true result means the request was
        /// queued; the module list changes only when the object handles the message.
        /// </summary>
        public bool AddModule(string _moduleName, LuaTable _moduleInitializer = null)
        {
            // Shared by every error log in this method so they all use the same severity.
            const TraceEventType errorType = TraceEventType.Error;

            // An empty name is rejected before any lookup, so no component is created for a bad
            // call.
            if (_moduleName == null || _moduleName.Equals(string.Empty))
            {
                ShardEngineDebug.DebugLog(errorType, "[GameObj::AddModule] Module name cannot be empty");

                return false;
            }

            // Resolved once and reused for the component check, the duplicate check and the
            // enqueue below.
            var objChecked = GetObjectHandle();

            var hasModule = false;

            // The duplicate check below reads ScriptEngineModel. Adding an empty model first gives
            // it a list to read on objects that have never had a module.
            if (!objChecked.HasComponentModelType(typeof(ScriptEngineModel)))
            {
                var newModel = new ScriptEngineModel
                {
                    AttachedModules = new List<string>(),
                    TemplateInitializers = null
                };

                // The new model starts with an empty module list and no template initializers; the
                // two flags are passed through to AddComponent as given.
                objChecked.AddComponent(newModel, true, false);
            }

            // Verify that the target object doesn't already have this module.
            objChecked.ExecuteReadOnly<ScriptEngineModel>(model =>
            {
                // A plain list Contains, so the name must match exactly, including case.
                hasModule = model.AttachedModules.Contains(_moduleName);
            });

            // Duplicates are logged with the Lua source location so the calling script can be
            // found, and nothing is queued.
            if (hasModule)
            {
                ShardEngineDebug.DebugLog(errorType,
                    "[GameObj::AddModule] Object already has module ObjectId: " + objChecked.ObjectId +
                    ", Module: " + _moduleName +
                    ", LuaSource: " + ActiveVM.GetVMSourceLocation());

                return false;
            }

            // Send async message to target object to attach the module.
            LuaTableProxy moduleInitializer = null;
            // The raw LuaTable is wrapped in a LuaTableProxy before it goes into the message. A
            // nil initializer stays null in the request.
            if (_moduleInitializer != null)
            {
                moduleInitializer = new LuaTableProxy(_moduleInitializer);
            }

            // Returns the enqueue result, not whether the module was attached.
            return objChecked.EnqueueInstanceMessage(
                new AttachModuleRequest {ModuleName = _moduleName, ModuleInitializer = moduleInitializer}, false);
        }

        /// <summary>
        /// Mirrors AddModule for removal: a missing module is logged with the script location and
        /// gives false. Otherwise a DetachModuleRequest is queued, and its enqueue result is
        /// returned.
        /// </summary>
        public bool DelModule(string _moduleName)
        {
            // Shared severity for both error logs in this method.
            const TraceEventType errorType = TraceEventType.Error;

            // Empty names are rejected before the object is looked up.
            if (_moduleName == null || _moduleName.Equals(string.Empty))
            {
                ShardEngineDebug.DebugLog(errorType, "[GameObj::DelModule] Module name cannot be empty");

                return false;
            }

            // Resolved once for both the membership check and the enqueue.
            var objChecked = GetObjectHandle();

            var hasModule = false;

            // Verify that the target object has this module.
            objChecked.ExecuteReadOnly<ScriptEngineModel>(model =>
            {
                // If the object has no ScriptEngineModel this never runs, hasModule stays false,
                // and the call is treated as a missing module.
                hasModule = model.AttachedModules.Contains(_moduleName);
            });

            // Logs the object id, module name and Lua source location before refusing.
            if (!hasModule)
            {
                ShardEngineDebug.DebugLog(errorType,
                    "[GameObj::DelModule] Object does not have module ObjectId: " +
                    objChecked.ObjectId + ", Module: " + _moduleName +
                    ", LuaSource: " + ActiveVM.GetVMSourceLocation());

                return false;
            }

            // Send async message to target object to detach the module.
            return objChecked.EnqueueInstanceMessage(
                new DetachModuleRequest {ModuleName = _moduleName}, false);
        }

        #endregion

        #region ObjVar-Methods

        /// <summary>
        /// Returns the stored UntypedValue for the name. The result is null for an empty name, an
        /// object without an ObjectVariableComponentModel, or a variable that is not set, so Lua
        /// sees nil in all three cases.
        /// </summary>
        public object GetObjVar(string _name)
        {
            object result = null;
            // Empty names are logged and give null rather than throwing, unlike HasObjVar,
            // SetObjVar and DelObjVar.
            if (_name == null || _name.Equals(string.Empty))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameObj::GetObjVar] ObjVar name cannot be empty");
                return result;
            }

            GetObjectHandle().ExecuteReadOnly<ObjectVariableComponentModel>(model =>
            {
                // The key is checked before indexing so a missing variable leaves result null
                // instead of throwing from the dictionary.
                if (model.ObjectVariables.Keys.Contains(_name))
                {
                    result = model.ObjectVariables[_name].UntypedValue;
                }
            });

            return result;
        }

        /// <summary>
        /// Reports the runtime type name of the stored value from Type.ToString, for example
        /// "System.Double" for a numeric variable. Missing variables and empty names give "".
        /// </summary>
        public string GetObjVarType(string _name)
        {
            object result = null;
            if (_name == null || _name.Equals(string.Empty))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameObj::GetObjVarType] ObjVar name cannot be empty");
                return "";
            }

            GetObjectHandle().ExecuteReadOnly<ObjectVariableComponentModel>(model =>
            {
                if (model.ObjectVariables.Keys.Contains(_name))
                {
                    result = model.ObjectVariables[_name].UntypedValue;
                }
            });

            // A null value means the variable is absent, or the read did not run, so it gives ""
            // rather than calling GetType on null.
            if (result == null)
            {
                return "";
            }

            return result.GetType().ToString();
        }

        /// <summary>
        /// Unlike GetObjVar, an empty name throws ScriptActionException into the script. A read
        /// that does not run gives false.
        /// </summary>
        public bool HasObjVar(string _name)
        {
            var result = false;
            if (_name == null || _name.Equals(string.Empty))
            {
                throw new ScriptActionException("[GameObj::HasObjVar] ObjVar name cannot be empty");
            }

            if (!GetObjectHandle().ExecuteReadOnly<ObjectVariableComponentModel>(model =>
            {
                if (model.ObjectVariables.Keys.Contains(_name))
                {
                    // Only reached after Contains has already returned true, so result becomes
                    // true whenever the name is present.
                    result = model.ObjectVariables.Keys.Contains(_name);
                }
            }))
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// Writes one object variable synchronously through the active script component. The name
        /// is required (empty throws). A nil value gives false without changing anything, so
        /// removal has to go through DelObjVar.
        /// </summary>
        public bool SetObjVar(string _name, object _value)
        {
            if (_name == null || _name.Equals(string.Empty))
            {
                throw new ScriptActionException("[GameObj::SetObjVar] ObjVar name cannot be empty");
            }

            // Nil is refused here, before any lookup, so SetObjVar(name, nil) leaves an existing
            // value in place.
            if (_value == null)
            {
                return false;
            }

            // Resolved before the try block so the failure log can report its id.
            var objhandle = GetObjectHandle();
            var success = false;

            try
            {
                // The Lua value is converted by LuaVM.ToSerializable before it goes into the
                // request. A value the conversion or the update rejects ends in the
                // IllegalObjvarValueException branch below.
                success = ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new ObjectVariableSetRequest
                {
                    ObjVarName = _name,
                    NewValue = LuaVM.ToSerializable(_value)
                });

                // A failed update is only logged as a warning with the script location; the false
                // result is still returned.
                if (!success)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning,
                        "[GameObj::SetObjVar] Update failed ObjectId: " + objhandle.ObjectId +
                        ", Source: " + ActiveVM.GetVMSourceLocation());
                }
            }
            catch (IllegalObjvarValueException e)
            {
                // The exception message is logged as an error and the script gets false instead of
                // an exception.
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameObj::SetObjVar] " + e.Message);

                return false;
            }

            return success;
        }

        /// <summary>
        /// Throws on an empty name like SetObjVar, then removes the variable through a synchronous
        /// component update and returns that update's result.
        /// </summary>
        public bool DelObjVar(string _name)
        {
            if (_name == null || _name.Equals(string.Empty))
            {
                throw new ScriptActionException("[GameObj::DelObjVar] ObjVar name cannot be empty");
            }

            var objhandle = GetObjectHandle();
            return ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new ObjectVariableDeleteRequest
            {
                ObjVarName = _name
            });
        }

        /// <summary>
        /// Converts the whole variable dictionary into a Lua table. Unlike GetAllModules, the
        /// result is null, not an empty table, when the object has no ObjectVariableComponentModel.
        /// </summary>
        public LuaTableProxy GetAllObjVars()
        {
            LuaTableProxy result = null;
            GetObjectHandle().ExecuteReadOnly<ObjectVariableComponentModel>(model =>
            {
                result = model.ObjectVariables.ToLuaTable();
            });

            return result;
        }

        #endregion

        #region Move-And-Rotation-Methods

        /// <summary>
        /// Changes a mobile's base speed in two component updates. False here covers non-mobiles, a
        /// failed read, a speed equal to the current one, and a failed first update, so false does
        /// not always mean an error.
        /// </summary>
        public bool SetBaseMoveSpeed(float _baseSpeed)
        {
            var objHandle = GetObjectHandle();

            // Non-mobiles are refused before anything is read.
            if (!objHandle.HasComponentModelType(typeof(MobileComponentModel)))
            {
                return false;
            }

            // The 1.0 only survives if the read below does not run, and that case already returns
            // false.
            var curSpeed = 1.0f;
            if (!objHandle.ExecuteReadOnly<MobileComponentModel>(comp =>
            {
                curSpeed = comp.MoveSpeedFeetPerSecond;
            }))
            {
                return false;
            }


            //Don't bother sending the comp update if the Speed wasnt going to change anyway
            if (curSpeed != _baseSpeed
                && ActiveScriptComponent.ExecuteComponentUpdate(objHandle, new MobileSetSpeedRequest
                {
                    MoveSpeed = _baseSpeed
                }))
            {
                // Sent only when the MobileSetSpeedRequest above succeeded, because the && in the
                // condition short-circuits. This call's own result is ignored, so true reflects
                // only the first update.
                ActiveScriptComponent.ExecuteComponentUpdate(objHandle, new MobilePositionComponentUpdateSpeedRequest
                {
                    BaseSpeed = _baseSpeed
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Forwards the cap to the mobile component in one synchronous update and returns whether
        /// it succeeded. There is no mobile check here, so the outcome on other objects depends on
        /// the update itself.
        /// </summary>
        public bool SetMaxMoveSpeedModifier(float _modifierMax)
        {
            var objHandle = GetObjectHandle();
            if (ActiveScriptComponent.ExecuteComponentUpdate(objHandle, new MobileSetMaxMoveSpeedModifierRequest
            {
                MaxMoveSpeedModifier = _modifierMax
            }))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads MoveSpeedFeetPerSecond and gives 0 when the object has no MobileComponentModel.
        /// </summary>
        public float GetBaseMoveSpeed()
        {
            var objHandle = GetObjectHandle();
            var curSpeed = 0f;

            objHandle.ExecuteReadOnly<MobileComponentModel>(model => curSpeed = model.MoveSpeedFeetPerSecond);

            return curSpeed;
        }

        /// <summary>
        /// Plain move; identical to PushTo except that MoveToInternal is told this is not a push.
        /// </summary>
        public bool MoveTo(Vec3 _where, float _speedMod = 1.0f, float _bodyOffset = 0.0f,
            string _eventIdentifier = "")
        {
            return MoveToInternal(_where, _speedMod, false, _bodyOffset, _eventIdentifier);
        }

        /// <summary>
        /// Same arguments as MoveTo; the only difference is the PushTo movement type chosen inside
        /// MoveToInternal.
        /// </summary>
        public bool PushTo(Vec3 _where, float _speedMod = 1.0f, float _bodyOffset = 0.0f, string _eventIdentifier = "")
        {
            return MoveToInternal(_where, _speedMod, true, _bodyOffset, _eventIdentifier);
        }

        /// <summary>
        /// Queues a MobileMoveMessage with no destination, which is how a stop is requested.
        /// ForcePlayer is set as in the other move messages. Non-mobiles give false and nothing is
        /// queued.
        /// </summary>
        public bool StopMoving()
        {
            var objhandle = GetObjectHandle();

            if (ObjectHelpers.IsMobile(objhandle))
            {
                var msg = new MobileMoveMessage
                {
                    DestPos = null,
                    ForcePlayer = true
                };

                return objhandle.EnqueueInstanceMessage(msg, false);
            }

            return false;
        }

        /// <summary>
        /// Asks ObjectHelpers directly; no component read happens in this class.
        /// </summary>
        public bool IsMoving()
        {
            return ObjectHelpers.IsMoving(GetObjectHandle());
        }

        /// <summary>
        /// Passes false as the second argument to ObjectHelpers.IsInContainer, the same value
        /// GetLoc, FindNearestObject and SetObjectOwner use.
        /// </summary>
        public bool IsInContainer()
        {
            var objhandle = GetObjectHandle();
            return ObjectHelpers.IsInContainer(objhandle, false);
        }

        /// <summary>
        /// Returns the world position when there is one. Otherwise, for an object in a container,
        /// it falls back to the Position stored in its WorldPositionComponentModel. Anything else
        /// gets the sentinel vector (+inf, +inf, +inf), which scripts can test for.
        /// </summary>
        public Vec3 GetLoc()
        {
            var objhandle = GetObjectHandle();
            var pos = ObjectHelpers.GetWorldPosition(objhandle);

            if (!pos.HasValue)
            {
                // Only objects inside a container get the fallback read; other objects without a
                // world position skip straight to the sentinel.
                if (ObjectHelpers.IsInContainer(objhandle, false))
                {
                    Vec3? pos2 = null;

                    objhandle.ExecuteReadOnly<WorldPositionComponentModel>(model =>
                    {
                        pos2 = model.Position;
                    });

                    if (pos2.HasValue)
                    {
                        return pos2.Value;
                    }
                }

                // Reached both when the object is not in a container and when the container
                // fallback found no position.
                return new Vec3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            }

            return pos.Value;
        }

        //  Only works on mobiles that are moving
        public Vec3 GetDest()
        {
            // Returns the last node of the current path. A non-mobile or a mobile without a
            // MobilePositionComponentModel throws into the script. A null path gives (0, 0, 0),
            // which a caller cannot tell apart from a real destination at the origin.
            var objhandle = GetObjectHandle();

            if (!IsMobile())
            {
                throw new Exception("[LuaGameObj::GetDest] Called on an object that is not a mobile! ObjectId:" +
                                    objhandle.ObjectId);
            }

            PathElement[] path = null;

            // ExecuteReadOnly returning false is treated as the component being absent, and that
            // is reported by throwing.
            if (!objhandle.ExecuteReadOnly<MobilePositionComponentModel>(model => { path = model.Path; }))
            {
                throw new Exception(
                    "[LuaGameObj::GetDest] Called on mobile with no mobile position component. ObjectId:" +
                    objhandle.ObjectId);
            }

            // A mobile that is not moving has no path, so there is no last node to read.
            if (path == null)
            {
                return new Vec3(0f, 0f, 0f);
            }

            // The destination is the final node. A path that exists but is empty would index -1,
            // so only null is guarded here.
            return path[path.Length - 1].NodePos;
        }

        /// <summary>
        /// Only non-mobiles can be rotated here; a mobile gives false and must use SetFacing. For
        /// other objects the result is that of the RotationComponentUpdateRequest.
        /// </summary>
        public bool SetRotation(Vec3 _rotation)
        {
            var objhandle = GetObjectHandle();

            //Can't rotates mobiles, use change facing.
            if (!ObjectHelpers.IsMobile(objhandle))
            {
                if (ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new RotationComponentUpdateRequest
                {
                    NewRotation = _rotation
                }))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the stored rotation for non-mobiles. Mobiles, and objects whose read does not run,
        /// give Vec3.Zero.
        /// </summary>
        public Vec3 GetRotation()
        {
            var objhandle = GetObjectHandle();

            var rot = Vec3.Zero;

            if (!ObjectHelpers.IsMobile(objhandle))
            {
                objhandle.ExecuteReadOnly<WorldPositionComponentModel>(item =>
                {
                    rot = item.Rotation;
                });
            }

            return rot;
        }

        /// <summary>
        /// Builds the object's world-space bounds. The client id and asset bundle select the bound
        /// shapes from ObjectProvider. Each shape is rotated by the Y rotation only, moved by the
        /// object's position and flattened, and the results are returned as a Lua array. Null is
        /// returned when either component read does not run.
        /// </summary>
        public LuaTableProxy GetObjectBounds()
        {
            var objhandle = GetObjectHandle();

            var clientId = 0U;
            var customAssetBundle = "";
            if (objhandle.ExecuteReadOnly<BaseComponentModel>(model =>
            {
                clientId = model.ClientId;
                customAssetBundle = model.CustomAssetBundle;
            }))
            {
                // Read only after the base component succeeded, since both the shapes and their
                // placement are needed.
                var rotY = 0f;
                var position = Vec3.Zero;
                if (objhandle.ExecuteReadOnly<WorldPositionComponentModel>(item =>
                {
                    rotY = item.Rotation.Y;
                    position = item.Position;
                }))
                {
                    //Ignore rotX,rotZ until the client supports the 3rd bounds state
                    return ObjectProvider.GetObjectBoundsForClientId(clientId, customAssetBundle)
                        .Select(bound => bound.Rotate(rotY).Add(position).Flatten()).ToList().ToLuaArray();
                }
            }

            return null;
        }

        /// <summary>
        /// Sends a facing update only when the mobile is not moving and the angle differs exactly
        /// (a float compare) from the current one. Both skipped cases give false, as does a failed
        /// update.
        /// </summary>
        public bool SetFacing(float _angle, bool _force = false)
        {
            var objhandle = GetObjectHandle();
            if (!ObjectHelpers.IsMoving(objhandle) && ObjectHelpers.GetFacing(objhandle) != _angle)
            {
                return ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new MobileSetFacingRequest
                {
                    FacingAngle = _angle,
                    Force = _force
                });
            }

            return false;
        }

        /// <summary>
        /// Delegates to ObjectHelpers.GetFacing, the same source SetFacing compares against.
        /// </summary>
        public float GetFacing()
        {
            return ObjectHelpers.GetFacing(GetObjectHandle());
        }

        #endregion

        #region Container-Methods

        /// <summary>
        /// Wraps every object handle in the container as a new GameObj by id and returns them as a
        /// Lua array; an empty container gives an empty array.
        /// </summary>
        public LuaTableProxy GetContainedObjects()
        {
            return ObjectHelpers.GetObjectsInContainer(GetObjectHandle())
                .Select(item => new LuaGameObj(item.ObjectId)).ToList().ToLuaArray();
        }

        #endregion

        #region State-Getters/Setters

        /// <summary>
        /// True only while a user is attached to the object, so a logged-off character's object
        /// gives false.
        /// </summary>
        public bool IsUser()
        {
            var objectHandle = GetObjectHandle();
            return objectHandle.GetAttachedUser() != null;
        }

        /// <summary>
        /// Validity of the handle found for this id; a missing object resolves to
        /// ThreadSafeObjectHandle.Empty, so its result decides.
        /// </summary>
        public bool IsValid()
        {
            return GetObjectHandle().IsValid();
        }

        #endregion

        #region Object-Conversation-Methods

        /// <summary>
        /// Broadcasts the speech to every connected user with no range check, and returns false
        /// only when this object's handle is invalid.
        /// </summary>
        public bool NpcSpeech(string _speech, string _type = "")
        {
            var myObjHandle = GetObjectHandle();
            if (!myObjHandle.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendNPCSpeechMessage
            {
                Speaker = myObjHandle,
                Speech = _speech,
                Type = _type
            });

            return true;
        }

        /// <summary>
        /// Sends the speech only to the user attached to _playerObj. False when the speaker is
        /// invalid or the listener has no attached user.
        /// </summary>
        public bool NpcSpeechToUser(string _speech, LuaGameObj _playerObj, string _type = "")
        {
            var myObjHandle = GetObjectHandle();
            if (!myObjHandle.IsValid())
            {
                return false;
            }

            // The listener's id is resolved through the same GetObjectHandle path as this object,
            // so the active VM's own object is taken from ActiveVM without a database lookup.
            var player = GetObjectHandle(_playerObj.Id).GetAttachedUser();

            if (player != null)
            {
                player.EnqueueMessage(new SendNPCSpeechMessage
                {
                    Speaker = myObjHandle,
                    Speech = _speech,
                    Type = _type
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends player chat to everyone when _range is 0, otherwise to the users found by a
        /// MultiSearcher holding a UserSearcher and an ObjectInRangeSearcher, plus the speaker's
        /// own user. Separately, when the speaker has a user, every object within that user's
        /// update range gets a PlayerSpeech Lua event.
        /// </summary>
        public bool PlayerSpeech(string _speech, float _range = 0.0f)
        {
            var myObjHandle = GetObjectHandle();
            if (!myObjHandle.IsValid())
            {
                return false;
            }

            var ownerUser = myObjHandle.GetAttachedUser();

            // One message instance is built and reused for every recipient below.
            var msg = new SendNPCSpeechMessage
            {
                Speaker = myObjHandle,
                Speech = _speech,
                Type = "PlayerChat"
            };

            // An exact 0.0 is the broadcast case; any other value, including a negative one, goes
            // through the range search.
            if (_range == 0.0f)
            {
                User.BroadcastToAllUsers(msg);
            }
            else
            {
                var multiSearcher = new MultiSearcher();
                multiSearcher.Searchers.Add(new UserSearcher(false));
                multiSearcher.Searchers.Add(new ObjectInRangeSearcher(_range));

                // Each search result is mapped to its attached user before the loop, so the
                // enqueue below runs on those user objects.
                var userList = ObjectDatabase.Instance.Search(multiSearcher, myObjHandle).Select(item =>
                    item.GetAttachedUser());

                foreach (var eachUser in userList)
                {
                    eachUser.EnqueueMessage(msg);
                }

                // The speaker is sent the message directly as well, so they see their own line
                // whatever the search returned.
                if (ownerUser != null)
                {
                    ownerUser.EnqueueMessage(msg);
                }
            }

            //Only fire an event if the input is broadcast to nearby users.
            //Avoid firing for private messages to other users and player tells
            if (ownerUser != null)
            {
                // This search uses the user's ObjectUpdateRange, not _range, so which objects hear
                // the event does not depend on the chat range.
                var speakerSrcObjects = ObjectDatabase.Instance.Search(
                    new ObjectInRangeSearcher(ownerUser.ObjectUpdateRange),
                    myObjHandle);

                foreach (var eachObjHandle in speakerSrcObjects)
                {
                    // The Lua event carries the speaker as a GameObj and the spoken text, in that
                    // order.
                    ObjectHelpers.SendLuaEventToHandle(
                        eachObjHandle, LuaEventType.PlayerSpeech, "",
                        new LuaArgs(
                            LuaTableItem.Create(new LuaGameObj(myObjHandle.ObjectId)),
                            LuaTableItem.Create(_speech)), false);
                }
            }

            // Returns true once the handle is valid; no delivery result is checked.
            return true;
        }

        #endregion

        #region Appearance-Methods

        /// <summary>
        /// For a player, the user record is told about the new name first, and then the name
        /// component is updated. Only the component update's result is returned.
        /// </summary>
        public bool SetName(string _newName)
        {
            var objhandle = GetObjectHandle();
            var myUser = objhandle.GetAttachedUser();

            if (myUser != null)
            {
                myUser.HandleNameChange(_newName);
            }

            return ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new NameChangeRequest(_newName));
        }

        /// <summary>
        /// Applies the hue through a synchronous SetHueRequest and returns whether it succeeded.
        /// </summary>
        public bool SetHue(uint _newHue)
        {
            var objhandle = GetObjectHandle();
            if (ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new SetHueRequest(_newHue)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the Hue field of the base component, or 0 for an invalid handle or a failed
        /// read.
        /// </summary>
        public uint GetHue()
        {
            var objhandle = GetObjectHandle();

            if (!objhandle.IsValid())
            {
                return 0;
            }

            var hueVal = 0U;
            objhandle.ExecuteReadOnly<BaseComponentModel>(model => hueVal = model.Hue);

            return hueVal;
        }

        /// <summary>
        /// Converts the color text with ObjectProvider.GetColorFromString and applies it through a
        /// synchronous update. A null string is logged at Information level, despite its ERROR
        /// text, and gives false.
        /// </summary>
        public bool SetColor(string _newHue)
        {
            if (_newHue == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information,
                    "ERROR: SetColor called with null color value");
                return false;
            }

            var objhandle = GetObjectHandle();

            var colorVal = ObjectProvider.GetColorFromString(_newHue);
            if (ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new SetColorRequest(colorVal)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the color as six uppercase hex digits. "X8" writes all 32 bits and Substring(2)
        /// drops the top byte, so 0xFF336699 becomes "FF336699" and then "336699". An invalid
        /// handle gives "FFFFFF".
        /// </summary>
        public string GetColor()
        {
            var objhandle = GetObjectHandle();

            if (!objhandle.IsValid())
            {
                return "FFFFFF";
            }

            var colorVal = 0U;
            objhandle.ExecuteReadOnly<BaseComponentModel>(model => colorVal = model.Color);

            return colorVal.ToString("X8").Substring(2).ToUpper();
        }

        /// <summary>
        /// The null check inside the read means a missing name, like a missing base component,
        /// gives "" rather than nil.
        /// </summary>
        public string GetName()
        {
            var objhandle = GetObjectHandle();
            var myName = "";

            objhandle.ExecuteReadOnly<BaseComponentModel>(model =>
            {
                if (model.Name != null)
                {
                    myName = model.Name;
                }
            });

            return myName;
        }

        /// <summary>
        /// Uses the server's character info cache by id instead of the object handle, so it can
        /// answer for characters whose object is not loaded. Null when the cache has no entry.
        /// </summary>
        public string GetCharacterName()
        {
            string myName = null;

            var charEntry = GameplayModule.ServerInstance.CharInfoCache.GetCharacterInfo(Id);
            if (charEntry != null)
            {
                myName = charEntry.CharacterName;
            }

            return myName;
        }

        /// <summary>
        /// Null when the object has no MobileComponentModel or the read does not run.
        /// </summary>
        public string GetMobileType()
        {
            var objHandle = GetObjectHandle();

            string result = null;

            objHandle.ExecuteReadOnly<MobileComponentModel>(
                model =>
                {
                    result = model.MobileType;
                }
            );

            return result;
        }

        /// <summary>
        /// Applies the type through a synchronous update but discards the result and always returns
        /// null.
        /// </summary>
        public string SetMobileType(string _mobileType)
        {
            var objHandle = GetObjectHandle();

            ActiveScriptComponent.ExecuteComponentUpdate(objHandle, new SetMobileTypeRequest
            {
                MobileType = _mobileType
            });

            return null;
        }

        /// <summary>
        /// Null when the base component read does not run. Otherwise it returns the stored
        /// TemplateId, which is not checked for null.
        /// </summary>
        public string GetCreationTemplateId()
        {
            var objhandle = GetObjectHandle();
            var templateId = "";

            if (!objhandle.ExecuteReadOnly<BaseComponentModel>(model => templateId = model.TemplateId))
            {
                return null;
            }

            return templateId;
        }

        /// <summary>
        /// Looks up tags by the object's client id and custom asset bundle and returns only their
        /// names as a Lua array. Null when the base component cannot be read.
        /// </summary>
        public LuaTableProxy GetObjectTags()
        {
            var objhandle = GetObjectHandle();

            var clientId = 0U;
            string customAssetBundle = null;

            if (!objhandle.ExecuteReadOnly<BaseComponentModel>(model =>
            {
                clientId = model.ClientId;
                customAssetBundle = model.CustomAssetBundle;
            }))
            {
                return null;
            }

            return ObjectProvider.GetObjectTagsForClientId(clientId, customAssetBundle).Select(item => item.Name)
                .ToList().ToLuaArray();
        }

        /// <summary>
        /// Compares the tag names with ==, so the match is exact and case-sensitive. False when the
        /// base component cannot be read.
        /// </summary>
        public bool HasObjectTag(string _tagName)
        {
            var objhandle = GetObjectHandle();

            var clientId = 0U;
            string customAssetBundle = null;

            if (!objhandle.ExecuteReadOnly<BaseComponentModel>(model =>
            {
                clientId = model.ClientId;
                customAssetBundle = model.CustomAssetBundle;
            }))
            {
                return false;
            }

            return ObjectProvider.GetObjectTagsForClientId(clientId, customAssetBundle).Any(item => item.Name == _tagName);
        }

        /// <summary>
        /// Copies the template's appearance onto the object: icon id and asset bundle always, its
        /// color as hue only if _setHue, and its collision bounds. False for an invalid handle or
        /// an unknown template id; otherwise the appearance result combined with the collision
        /// result.
        /// </summary>
        public bool SetAppearanceFromTemplate(string _templateId, bool _setHue = false)
        {
            var objhandle = GetObjectHandle();
            if (!objhandle.IsValid())
            {
                return false;
            }

            // Checked before GetAppearanceForTemplate so an unknown id never reaches it.
            if (!ObjectProvider.TemplateIds.Contains(_templateId))
            {
                return false;
            }

            uint templateIconId;
            string templateCustomAssetBundle;
            uint colorId;
            List<Rect3> collisionBounds;
            ObjectProvider.GetAppearanceForTemplate(_templateId, out templateIconId, out templateCustomAssetBundle, out colorId, out collisionBounds);

            //In the case that this object doesn't have a collision component, but we're setting collision component data
            // Add a collision component. If the collision bounds are empty though, keep it without adding a collision
            // component
            var newCollisionComponentMade = true;
            // An object with no collision component only gets one when the template has bounds.
            // For example, a template with no bounds on such an object leaves
            // newCollisionComponentMade false, and the bounds update below is skipped.
            if (!objhandle.HasComponentModelCategory(ObjectComponentModel.Category.Collision))
            {
                if (collisionBounds.Any())
                {
                    // Added before the bounds update so that update has a component to write into.
                    objhandle.AddComponent(new CollisionComponentModel(), false, false);
                }
                else
                {
                    //But, we won't set the collision component later if we don't make one now
                    newCollisionComponentMade = false;
                }
            }

            // Appearance is applied before the optional hue and the collision bounds.
            var appearanceSetResult = ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new SetAppearanceRequest(templateIconId, templateCustomAssetBundle));

            if (_setHue)
            {
                // The hue update's result is ignored and never affects the return value.
                ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new SetHueRequest(colorId));
            }

            //If we didn't make a comp earlier, and there's no collision bounds to set, don't set it. But OTHER than that all good.
            var collisionBoundResult = !newCollisionComponentMade ||
                                  ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                                      new UpdateCollisionBoundsRequest(collisionBounds));

            // When the object already had a collision component the flag stayed true, so the
            // template's bounds were sent even if empty, which clears the old bounds.
            return appearanceSetResult && collisionBoundResult;
        }

        /// <summary>
        /// Same flow as SetAppearanceFromTemplate but driven by a raw icon id and bundle, with no
        /// hue. Lua numbers arrive as double, and the uint cast drops the fraction, so 12.7 becomes
        /// 12.
        /// </summary>
        public bool SetAppearanceFromIconId(double _iconId, string _customAssetBundle = null)
        {
            var objhandle = GetObjectHandle();
            if (!objhandle.IsValid())
            {
                return false;
            }

            // Bounds are looked up with the same truncated id and the same bundle that the
            // appearance request uses.
            var collisionBounds = ObjectProvider.GetCollisionBoundsForClientId((uint) _iconId, _customAssetBundle);
            
            //In the case that this object doesn't have a collision component, but we're setting collision component data
            // Add a collision component. If the collision bounds are empty though, keep it without adding a collision
            // component
            var newCollisionComponentMade = true;
            // As in SetAppearanceFromTemplate, a collision component is only created when there
            // are bounds to put into it.
            if (!objhandle.HasComponentModelCategory(ObjectComponentModel.Category.Collision))
            {
                if (collisionBounds.Any())
                {
                    objhandle.AddComponent(new CollisionComponentModel(), false, false);
                }
                else
                {
                    //But, we won't set the collision component later if we don't make one now
                    newCollisionComponentMade = false;
                }
            }

            // The appearance result and the collision result are both required for true.
            var appearanceSetResult = ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new SetAppearanceRequest((uint) _iconId, _customAssetBundle));
            
            //If we didn't make a comp earlier, and there's no collision bounds to set, don't set it. But OTHER than that all good.
            var collisionBoundResult = !newCollisionComponentMade ||
                                       ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                                           new UpdateCollisionBoundsRequest(collisionBounds));
            
            return appearanceSetResult && collisionBoundResult;
        }

        /// <summary>
        /// Sends an empty bounds list, which replaces whatever bounds the collision component held.
        /// </summary>
        public bool ClearCollisionBounds()
        {
            var objhandle = GetObjectHandle();
            var colBounds = new List<Rect3>();

            return ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new UpdateCollisionBoundsRequest(colBounds));
        }

        /// <summary>
        /// Replaces the collision bounds with the template's bounds and leaves the appearance
        /// alone. An unknown template throws into the script instead of returning false.
        /// </summary>
        public bool SetCollisionBoundsFromTemplate(string _templateId)
        {
            var objhandle = GetObjectHandle();

            uint iconId;
            string customAssetBundle;
            uint colorId;
            List<Rect3> newColBounds;
            if (!ObjectProvider.GetAppearanceForTemplate(_templateId,
                out iconId,
                out customAssetBundle,
                out colorId,
                out newColBounds))
            {
                throw new Exception("[LuaGameObj::SetCollisionBoundsFromTemplate] Failed to get template " +
                                    _templateId);
            }

            return ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new UpdateCollisionBoundsRequest(newColBounds));
        }

        #endregion

        #region Shared/Account object property-related methods

        /// <summary>
        /// True only if the shared property key exists in the SharedObjectPropertiesModel; false
        /// when the model is absent.
        /// </summary>
        public bool HasSharedObjectProperty(string _flagName)
        {
            var objhandle = GetObjectHandle();
            var result = false;

            objhandle.ExecuteReadOnly<SharedObjectPropertiesModel>(model =>
            {
                if (model.ObjectProperties.ContainsKey(_flagName))
                {
                    result = model.ObjectProperties.ContainsKey(_flagName);
                }
            });

            return result;
        }

        /// <summary>
        /// Returns the stored entry for the key as it sits in ObjectProperties, or null when the
        /// key or the model is missing.
        /// </summary>
        public object GetSharedObjectProperty(string _flagName)
        {
            var objHandle = GetObjectHandle();
            object result = null;

            objHandle.ExecuteReadOnly<SharedObjectPropertiesModel>(model =>
            {
                if (model.ObjectProperties.ContainsKey(_flagName))
                {
                    result = model.ObjectProperties[_flagName];
                }
            });

            return result;
        }

        /// <summary>
        /// Converts every shared property to a Lua table. Null when the object has no
        /// SharedObjectPropertiesModel.
        /// </summary>
        public LuaTableProxy GetAllSharedObjectProperties()
        {
            var objHandle = GetObjectHandle();
            LuaTableProxy result = null;

            objHandle.ExecuteReadOnly<SharedObjectPropertiesModel>(model =>
            {
                result = model.ObjectProperties.ToLuaTable();
            });

            return result;
        }

        /// <summary>
        /// Only changes properties that already exist. The new value is converted to the runtime
        /// type of the current value; for example, a Lua integer 7 stored over a double 5.0 becomes
        /// 7.0. The update is sent only if the converted value differs, and true is returned even
        /// when nothing changed.
        /// </summary>
        public bool SetSharedObjectProperty(string _flagName, object _value)
        {
            var objHandle = GetObjectHandle();

            LuaTableItem curValue = null;

            if (objHandle.ExecuteReadOnly<SharedObjectPropertiesModel>(model =>
            {
                // TryGetValue leaves curValue null for a missing key, which sends the method to
                // the false path below.
                model.ObjectProperties.TryGetValue(_flagName, out curValue);
            }))
            {
                if (curValue != null)
                {
                    // Convert.ChangeType throws for values it cannot convert, such as non-numeric
                    // text for a numeric property, and that exception reaches the script.
                    var changeTo = Convert.ChangeType(_value, curValue.UntypedValue.GetType());

                    // Equals on the converted value skips a redundant update when a script writes
                    // the same value again.
                    if (!changeTo.Equals(curValue.UntypedValue))
                    {
                        ActiveScriptComponent.ExecuteComponentUpdate(objHandle,
                            new UpdateSharedObjectPropertyRequest(_flagName, changeTo));
                    }

                    return true;
                }
            }

            // Reached when the model is absent or the key does not exist; new shared properties
            // cannot be created here.
            return false;
        }

        #endregion

        #region Container-ability methods

        /// <summary>
        /// Asks ObjectHelpers.CanHold with the target first and this object second. A nil target
        /// gives a null handle and false without calling it.
        /// </summary>
        public bool CanHold(LuaGameObj _targetObj)
        {
            var objhandle = GetObjectHandle();
            var otherObjhandle = GetObjectHandle(_targetObj);

            return otherObjhandle != null && ObjectHelpers.CanHold(otherObjhandle, objhandle);
        }

        /// <summary>
        /// Delegates the capacity test for this object to ObjectHelpers.
        /// </summary>
        public bool IsFull()
        {
            var objhandle = GetObjectHandle();
            return ObjectHelpers.IsFull(objhandle);
        }

        /// <summary>
        /// Returned as double, the numeric type Lua scripts receive.
        /// </summary>
        public double GetItemCount()
        {
            return ObjectHelpers.GetItemCount(GetObjectHandle());
        }

        /// <summary>
        /// Moves this object into _container. A mobile going into a container marked WorldContainer
        /// only gets a SetWorldContainerRequest. Any other move clears a mobile's world position,
        /// makes sure the container has a container component, and sets the container id and
        /// position through a synchronous update.
        /// </summary>
        public bool MoveToContainer(LuaGameObj _container, Vec3 _position)
        {
            var containerObj = GetObjectHandle(_container);

            // A nil or invalid container throws, so nothing below runs against a missing target.
            if (containerObj == null || !containerObj.IsValid())
            {
                throw new Exception("[LuaGameObj::MoveToContainer] Invalid container specified");
            }

            var objHandle = GetObjectHandle();

            // The WorldContainer flag is read as a bool shared property of the container, not of
            // the object being moved.
            var isWorldContainer =
                ObjectHelpers.GetSharedObjectProperty<bool>(containerObj, "WorldContainer");

            if (ObjectHelpers.IsMobile(objHandle))
            {
                if (isWorldContainer)
                {
                    // A mobile entering a world container keeps its own position model; only the
                    // world-container link and position are set.
                    return ActiveScriptComponent.ExecuteComponentUpdate(objHandle, new SetWorldContainerRequest
                    {
                        ContainerId = _container.Id,
                        Position = _position
                    });
                }

                //Item going into container should harbor no memory of it's location.
                var newWorldPos = new WorldPositionComponentModel();
                // Replaces the mobile's position model with an empty one, letting ShouldPersist
                // decide whether the replacement is persisted.
                objHandle.DynamicReplaceComponent(newWorldPos, objHandle.ShouldPersist(newWorldPos));

                //Conversely, if the container doesn't BECOME a world container at some point,
                //   it should also know how to contain other things (otherwise, query errors).
                if (!containerObj.HasComponentModelCategory(ObjectComponentModel.Category.Container))
                {
                    // The container's own component is added first so lookups of its contents work
                    // once the child points at it.
                    containerObj.AddComponent(new ContainerComponentModel(), false, false);
                }

                // Note - We don't need to notify the container object of this change, because we're also updating
                //  the OTHER object's component model
                return ActiveScriptComponent.ExecuteComponentUpdate(objHandle,
                    new SetContainerIdRequest(_container.Id, _position));
            }

            //Conversely, if the container doesn't BECOME a world container at some point,
            //   it should also know how to contain other things (otherwise, query errors).
            if (!containerObj.HasComponentModelCategory(ObjectComponentModel.Category.Container))
            {
                // Same guarantee for non-mobile items; their position model is not replaced.
                containerObj.AddComponent(new ContainerComponentModel(), false, false);
            }

            // Note - We don't need to notify the container object of this change, because we're also updating
            //  the OTHER object's component model
            return ActiveScriptComponent.ExecuteComponentUpdate(objHandle,
                new SetContainerIdRequest(_container.Id, _position));
        }

        /// <summary>
        /// A ContainerId of 0 is treated as not contained, so both world objects and objects
        /// without a position model give null.
        /// </summary>
        public LuaGameObj ContainedBy()
        {
            var objhandle = GetObjectHandle();
            LuaGameObj otherObj = null;

            objhandle.ExecuteReadOnly<WorldPositionComponentModel>(model =>
            {
                if (model.ContainerId != 0)
                {
                    otherObj = new LuaGameObj(model.ContainerId);
                }
            });

            return otherObj;
        }

        /// <summary>
        /// With _recursive, walks up the container chain for at most 100 steps looking for the
        /// target handle. Without it, only the direct container is checked. A nil target gives
        /// false.
        /// </summary>
        public bool IsContainedBy(LuaGameObj _targetObj, bool _recursive = true)
        {
            var objhandle = GetObjectHandle();
            var otherObjhandle = GetObjectHandle(_targetObj);

            if (otherObjhandle == null)
            {
                return false;
            }

            if (_recursive)
            {
                // Caps the walk at 100 levels so a container loop cannot spin forever; hitting the
                // cap logs an error and the method returns false.
                var loopSafety = 100;
                while (objhandle != null && loopSafety > 0)
                {
                    var contained = ObjectHelpers.GetContainer(objhandle);
                    // Handles are compared by reference, not by id.
                    if (ReferenceEquals(contained, otherObjhandle))
                    {
                        return true;
                    }

                    // Moving up one level; a null container ends the loop on the next check.
                    objhandle = contained;
                    loopSafety--;

                    if (loopSafety == 0)
                    {
                        ShardEngineDebug.DebugLog(TraceEventType.Error,
                            "[ObjectHelpers::GetTopmostContainer] Infinite recursion for object " + objhandle.ObjectId);
                    }
                }

                return false;
            }

            var actualContainer = ObjectHelpers.GetContainer(objhandle);
            return ReferenceEquals(actualContainer, otherObjhandle);
        }

        /// <summary>
        /// Null when GetTopmostContainer finds nothing; otherwise a new wrapper for the outermost
        /// container's id.
        /// </summary>
        public LuaGameObj TopmostContainer()
        {
            var objhandle = GetObjectHandle();
            LuaGameObj topmostContainer = null;

            var actualContainer = ObjectHelpers.GetTopmostContainer(objhandle);
            if (actualContainer == null)
            {
                return topmostContainer;
            }

            topmostContainer = new LuaGameObj(actualContainer.ObjectId);

            return topmostContainer;
        }

        /// <summary>
        /// Mobile test through ObjectHelpers; GetDest, IsPathingToTarget, GetPathTarget and
        /// GetCurrentMoveSpeedModifier call this as their guard.
        /// </summary>
        public bool IsMobile()
        {
            var objhandle = GetObjectHandle();
            return ObjectHelpers.IsMobile(objhandle);
        }

        public bool IsContainer()
        {
            var objhandle = GetObjectHandle();
            return ObjectHelpers.IsContainer(objhandle);
        }

        #endregion

        #region User-Interaction-Methods

        /// <summary>
        /// Delivers a system message to the attached user and returns true. Without a user the
        /// message is not delivered; for objects created from the command_object template it is
        /// written to the server log instead. That path still returns false.
        /// </summary>
        public bool SystemMessage(string _message, string _type = "")
        {
            // Nil messages are logged with the Lua stack trace so the calling script can be found.
            if (_message == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "[WARNING] SystemMessage sent null message. Call stack: " + ActiveVM.GetVMStackTrace());

                return false;
            }

            var objHandle = GetObjectHandle();
            var objUser = objHandle.GetAttachedUser();

            if (objUser != null)
            {
                // Each delivered message is also written to the server log at Information level.
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[SystemMessage] " + _message);

                objUser.EnqueueMessage(new SendSystemMessageMessage
                {
                    Message = _message,
                    Type = _type
                });

                return true;
            }

            var creationTemplateId = ObjectHelpers.GetCreationTemplate(objHandle);
            // The template id is compared as an exact string.
            if (creationTemplateId == "command_object")
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[runcommand] " + _message);
            }

            return false;
        }

        #endregion

        #region Equipment-Methods

        /// <summary>
        /// True only when the direct container equals _equipper and ObjectHelpers says the item is
        /// equipped. The static Equals treats two nulls as equal, so an uncontained item checked
        /// against nil goes on to the equipped test.
        /// </summary>
        public bool IsEquippedOn(LuaGameObj _equipper)
        {
            if (!Equals(ContainedBy(), _equipper))
            {
                return false;
            }

            var objhandle = GetObjectHandle();
            return ObjectHelpers.IsEquipped(objhandle);
        }

        /// <summary>
        /// Asks only whether the item is equipped, without checking on whom.
        /// </summary>
        public bool IsEquipped()
        {
            var objhandle = GetObjectHandle();
            return ObjectHelpers.IsEquipped(objhandle);
        }

        /// <summary>
        /// Rejects positions Vec3.IsValid refuses, logging the current module and stack. Mobiles
        /// are moved with a MobilePositionComponentUpdateRequest that also sets the world container
        /// id to 0, taking the mobile out of any world container. Other objects get a plain
        /// WorldPositionComponentUpdateRequest.
        /// </summary>
        public bool SetWorldPosition(Vec3 _position)
        {
            var objhandle = GetObjectHandle();

            if (!_position.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "Invalid position sent to SetWorldPosition CurrentModule: " + ActiveVM.CurrentModuleName + " Stack: " +
                    ActiveVM.GetVMStackTrace());

                return false;
            }

            if (objhandle.HasComponentModelType(typeof(MobilePositionComponentModel)))
            {
                return ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new MobilePositionComponentUpdateRequest
                {
                    Origin = _position,
                    ForcePlayer = true,
                    UpdateWorldContainerId = true,
                    WorldContainerId = 0
                });
            }

            return ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new WorldPositionComponentUpdateRequest {NewPos = _position});
        }

        /// <summary>
        /// This method applies a position update to the objects TOP level container, if the object is within a container
        /// </summary>
        public bool UpdateContainerPosition(Vec3 _position)
        {
            // The position is applied by a synchronous ContainerPositionComponentUpdateRequest on
            // this object; its result is returned.
            var objHandle = GetObjectHandle();
            return ActiveScriptComponent.ExecuteComponentUpdate(objHandle,
                new ContainerPositionComponentUpdateRequest {NewPos = _position});
        }

        /// <summary>
        /// True when the direct container equals _carrier and the item is not equipped, which
        /// separates carried items from worn ones in the same container.
        /// </summary>
        public bool IsBeingCarriedBy(LuaGameObj _carrier)
        {
            var targetContainer = ContainedBy();

            if (targetContainer == null || !targetContainer.Equals(_carrier))
            {
                return false;
            }

            var objhandle = GetObjectHandle();

            return !ObjectHelpers.IsEquipped(objhandle);
        }

        /// <summary>
        /// Returns the first non-equipped object in this object's container, in the order
        /// ObjectHelpers.GetObjectsInContainer yields them, or null if every item is equipped or
        /// there are none.
        /// </summary>
        public LuaGameObj CarriedObject()
        {
            var objhandle = GetObjectHandle();
            LuaGameObj gameObj = null;
            var target = ObjectHelpers.GetObjectsInContainer(objhandle).FirstOrDefault(item => !ObjectHelpers.IsEquipped(item));

            if (target != null)
            {
                gameObj = new LuaGameObj(target);
            }

            return gameObj;
        }

        /// <summary>
        /// Both guards give 0 instead of asking ObjectHelpers, so a stopped mobile and a non-mobile
        /// report the same value.
        /// </summary>
        public float GetCurrentMoveSpeedModifier()
        {
            var objhandle = GetObjectHandle();

            if (!IsMobile())
            {
                return 0f;
            }

            if (!IsMoving())
            {
                return 0f;
            }


            return ObjectHelpers.GetCurrentMoveSpeedModifier(objhandle);
        }

        /// <summary>
        /// Equips _object on this mobile. A mobile target first loses its world position. The
        /// target goes into the equipment container for its slot when there is one, otherwise into
        /// this object. The update's result is ignored, so true only means the checks passed.
        /// </summary>
        public bool EquipObject(LuaGameObj _object)
        {
            var myHandle = GetObjectHandle();

            // Only a mobile can equip; anything else logs and gives false.
            if (!ObjectHelpers.IsMobile(myHandle))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::EquipObject] Target object is not a mobile");

                return false;
            }

            var targetObject = GetObjectHandle(_object);
            // An invalid target logs and gives false before any change is made.
            if (!targetObject.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::EquipObject] Target object is invalid");

                return false;
            }

            if (ObjectHelpers.IsMobile(targetObject))
            {
                //Item going into container should harbor no memory of it's location.
                var newWorldPos = new WorldPositionComponentModel();
                // The replacement's persistence is decided by the equipper's ShouldPersist, not
                // the target's.
                targetObject.DynamicReplaceComponent(newWorldPos, myHandle.ShouldPersist(newWorldPos));
            }

            //If the targetObject does not provide a valid equipment container, wet will put what they're holding in their
            //inventory
            var containerObjectId = Id;
            // With no slot, or no equipment container for it, containerObjectId stays this
            // object's id.
            var slot = ObjectHelpers.GetEquipSlot(targetObject);
            if (slot != null)
            {
                var equipContainer = ObjectHelpers.GetEquipmentContainer(myHandle, slot);
                if (equipContainer != null)
                {
                    containerObjectId = equipContainer.ObjectId;
                }
            }

            // The update runs on the item being equipped, naming the container it should move
            // into.
            ActiveScriptComponent.ExecuteComponentUpdate(targetObject, new EquipObjectRequest(containerObjectId));

            return true;
        }

        /// <summary>
        /// Same checks and position reset as EquipObject, but there is no slot lookup: the item
        /// always goes directly into this object at _position. Always true once the checks pass.
        /// </summary>
        public bool EquipObjectWithLoc(LuaGameObj _object, Vec3 _position)
        {
            var myHandle = GetObjectHandle();

            if (!ObjectHelpers.IsMobile(myHandle))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::EquipObjectWithLoc] Target object is not a mobile");

                return false;
            }

            var targetObject = GetObjectHandle(_object);
            if (!targetObject.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::EquipObjectWithLoc] Target object is invalid");

                return false;
            }

            if (ObjectHelpers.IsMobile(targetObject))
            {
                //Item going into container should harbor no memory of it's location.
                var newWorldPos = new WorldPositionComponentModel();
                targetObject.DynamicReplaceComponent(newWorldPos, myHandle.ShouldPersist(newWorldPos));
            }

            // The container id is always this object's own id here.
            ActiveScriptComponent.ExecuteComponentUpdate(targetObject, new EquipObjectWithLocRequest(Id, _position));

            return true;
        }

        /// <summary>
        /// Asks ObjectHelpers for the object in the named slot and wraps its id; null when the slot
        /// is empty.
        /// </summary>
        public LuaGameObj GetEquippedObject(string _equipSlot)
        {
            var objhandle = GetObjectHandle();
            var equippedObject = ObjectHelpers.GetEquippedObject(objhandle, _equipSlot);
            if (equippedObject == null)
            {
                return null;
            }

            return new LuaGameObj(equippedObject.ObjectId);
        }

        /// <summary>
        /// Filters this object's contents to the equipped ones and returns them as a Lua array; an
        /// object with nothing equipped gives an empty array.
        /// </summary>
        public LuaTableProxy GetAllEquippedObjects()
        {
            return ObjectHelpers.GetObjectsInContainer(GetObjectHandle())
                .Where(item => ObjectHelpers.IsEquipped(item))
                .Select(item => new LuaGameObj(item.ObjectId))
                .ToList().ToLuaArray();
        }

        #endregion

        #region Container-Sending

        /// <summary>
        /// This object is the container, and _user is the player whose client is told to open it.
        /// False when that player has no attached user.
        /// </summary>
        public bool SendOpenContainer(LuaGameObj _user)
        {
            var container = GetObjectHandle();
            var lpUser = GetObjectHandle(_user).GetAttachedUser();

            if (lpUser == null)
            {
                return false;
            }

            lpUser.EnqueueMessage(new SendOpenContainerMessage
            {
                Container = container
            });

            return true;
        }

        /// <summary>
        /// Counterpart of SendOpenContainer: tells _user's client to close this container, false
        /// when no user is attached.
        /// </summary>
        public bool SendCloseContainer(LuaGameObj _user)
        {
            var container = GetObjectHandle();
            var lpUser = GetObjectHandle(_user).GetAttachedUser();
            if (lpUser == null)
            {
                return false;
            }

            lpUser.EnqueueMessage(new SendCloseContainerMessage
            {
                Container = container
            });

            return true;
        }

        #endregion

        #region Pathing-Methods

        /// <summary>
        /// Checks synchronously whether this mobile could path to _destPos. NaN coordinates, a
        /// missing world position, too great a distance, or a non-mobile give false, with a warning
        /// for the first three. Otherwise it is true when GameplayCollision.PathTo returns a path.
        /// </summary>
        public bool CanPathTo(Vec3 _destPos)
        {
            if (float.IsNaN(_destPos.X) || float.IsNaN(_destPos.Y) || float.IsNaN(_destPos.Z))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "Path check to invalid location. Ignoring. ObjId: " + Id + ", Stack: " + ActiveVM.GetVMStackTrace());
                return false;
            }

            var curObjHandle = GetObjectHandle();
            var curPosition = ObjectHelpers.GetWorldPosition(curObjHandle);

            if (!curPosition.HasValue)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "CanPathTo called on NPC with no world position (In Container) ObjId: " + Id +
                    ", Stack: " + ActiveVM.GetVMStackTrace());
                return false;
            }

            // Compares squared distances to avoid a square root: with a maximum of 100, any
            // destination whose squared distance exceeds 10000 is refused.
            if (curPosition.Value.DistanceSquared(_destPos) > CollisionPathMap.c_maxPathDistance * CollisionPathMap.c_maxPathDistance)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "CanPathTo called on NPC with distance greater than max (Check against MAX_PATHTO_DIST in lua before calling - ObjId: " + Id + ", Max: " + CollisionPathMap.c_maxPathDistance + ", Dist: " + curPosition.Value.Distance(_destPos) + ", Stack: " + ActiveVM.GetVMStackTrace());
                return false;
            }

            var isMobile = ObjectHelpers.IsMobile(curObjHandle);

            // The mobile check runs only after the distance checks, so non-mobiles never reach the
            // path search.
            return isMobile && GameplayCollision.PathTo(curPosition.Value, _destPos) != null;
        }

        /// <summary>
        /// Queues a pathing move instead of computing a path here. The same NaN, position and
        /// distance guards as CanPathTo apply, but the distance is compared unsquared. Only mobiles
        /// are moved, and the enqueue result is returned.
        /// </summary>
        public bool PathTo(Vec3 _destPos, float _speedmod = 1.0f, string _eventIdentifier = "", bool _closestLoc = false, bool _blockClientInput = false, int _nodeSearchRadius = 3)
        {
            if (float.IsNaN(_destPos.X) || float.IsNaN(_destPos.Y) || float.IsNaN(_destPos.Z))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "NPC told to path to invalid location. Ignoring. ObjId: " + Id + ", Stack: " + ActiveVM.GetVMStackTrace());
                return false;
            }

            var curObjHandle = GetObjectHandle();
            var curPosition = ObjectHelpers.GetWorldPosition(curObjHandle);

            if (!curPosition.HasValue)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "PathTo called on NPC with no world position (In Container) ObjId: " + Id +
                    ", Stack: " + ActiveVM.GetVMStackTrace());
                return false;
            }

            if (curPosition.Value.Distance(_destPos) > CollisionPathMap.c_maxPathDistance)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "PathTo called on NPC with distance greater than max (Check against MAX_PATHTO_DIST in lua before calling - ObjId: " + Id + ", Max: " + CollisionPathMap.c_maxPathDistance + ", Dist: " + curPosition.Value.Distance(_destPos) + ", Stack: " + ActiveVM.GetVMStackTrace());
                return false;
            }

            if (ObjectHelpers.IsMobile(curObjHandle))
            {
                // _blockClientInput selects the movement type that runs without client input;
                // otherwise PlayerPath is used.
                var movementType = MobileMovementType.PlayerPath;
                if (_blockClientInput)
                {
                    movementType = MobileMovementType.PathWithoutClientInput;
                }

                // ShouldPath asks the receiver to compute the route itself. The arrival event
                // identifier, closest-location fallback and node search radius are passed through
                // unchanged.
                return curObjHandle.EnqueueInstanceMessage(new MobileMoveMessage
                {
                    MovementType = movementType,

                    StartPos = curPosition.Value,
                    DestPos = _destPos,

                    ShouldPath = true,
                    MoveSpeedModifier = _speedmod,
                    ForcePlayer = true,
                    ArrivedEventIdentifier = _eventIdentifier,
                    MoveToClosestLoc = _closestLoc,
                    NearestNodeSearchRadius = _nodeSearchRadius
                }, false);
            }

            return false;
        }

        /// <summary>
        /// Queues a request to follow _targetObj, passing _maxDistance and the speed modifier in
        /// the message. An invalid target gives false; there is no mobile check on this object.
        /// </summary>
        public bool PathToTarget(LuaGameObj _targetObj, float _maxDistance, float _speedmod = 1.0f)
        {
            var curObjHandle = GetObjectHandle();
            var targetHandle = GetObjectHandle(_targetObj);
            if (!targetHandle.IsValid())
            {
                return false;
            }

            return curObjHandle.EnqueueInstanceMessage(new MobilePathToTargetMessage
            {
                PathTarget = targetHandle,
                MoveSpeedModifier = _speedmod,
                MaxDistance = _maxDistance
            }, false);
        }

        /// <summary>
        /// Clears following by sending a path-target message with no target and a speed modifier of
        /// 1.
        /// </summary>
        public bool ClearPathTarget()
        {
            var curObjHandle = GetObjectHandle();

            return curObjHandle.EnqueueInstanceMessage(new MobilePathToTargetMessage
            {
                PathTarget = null,
                MoveSpeedModifier = 1.0f
            }, false);
        }

        /// <summary>
        /// Throws for non-mobiles and for mobiles without a MobilePositionComponentModel, like
        /// GetDest. True when the stored PathTarget is not null.
        /// </summary>
        public bool IsPathingToTarget()
        {
            var objhandle = GetObjectHandle();

            if (!IsMobile())
            {
                throw new Exception("[LuaGameObj::IsPathingToTarget] Called on an object that is not a mobile! ObjectId:" +
                                    objhandle.ObjectId);
            }

            LuaGameObj target = null;

            if (!objhandle.ExecuteReadOnly<MobilePositionComponentModel>(model => { target = model.PathTarget; }))
            {
                throw new Exception(
                    "[LuaGameObj::IsPathingToTarget] Called on mobile with no mobile position component. ObjectId:" +
                    objhandle.ObjectId);
            }

            return target != null;
        }

        /// <summary>
        /// Same guards as IsPathingToTarget, and returns the stored PathTarget wrapper itself, or
        /// null when not following anything.
        /// </summary>
        public LuaGameObj GetPathTarget()
        {
            var objhandle = GetObjectHandle();

            if (!IsMobile())
            {
                throw new Exception("[LuaGameObj::GetPathTarget] Called on an object that is not a mobile! ObjectId:" +
                                    objhandle.ObjectId);
            }

            LuaGameObj target = null;

            if (!objhandle.ExecuteReadOnly<MobilePositionComponentModel>(model => { target = model.PathTarget; }))
            {
                throw new Exception(
                    "[LuaGameObj::GetPathTarget] Called on mobile with no mobile position component. ObjectId:" +
                    objhandle.ObjectId);
            }

            return target;
        }

        #endregion

        #region Play-Effect-Methods

        /// <summary>
        /// Broadcasts an animation for this object to all users. Unlike the effect and sound
        /// methods, an empty name throws instead of returning false.
        /// </summary>
        public bool PlayAnimation(string _animationName)
        {
            if (_animationName == null || _animationName == "")
            {
                throw new Exception("[LuaGameObj::PlayAnimation] Invalid animation name");
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendPlayAnimationMessage
            {
                TargetObject = objHandle,
                AnimationName = _animationName
            });

            return true;
        }

        /// <summary>
        /// Same as PlayObjectSoundWithParameter but marks the message as an update, so clients
        /// receive it as a change to a sound rather than a new one.
        /// </summary>
        public bool UpdateObjectSound(string _soundName, LuaTable _soundParameters = null, bool _prependAudioIdentifier = false, float _durationSecs = 0.0f, bool _isGlobal = false, bool _shouldBroadcast = true)
        {

            var rv = PlayObjectSound_internal(_soundName, _soundParameters, _prependAudioIdentifier, _durationSecs, _isGlobal, _shouldBroadcast, true);

            return rv;
        }

        /// <summary>
        /// Plays a sound with optional numeric parameters; the table is validated and converted in
        /// PlayObjectSound_internal.
        /// </summary>
        public bool PlayObjectSoundWithParameter(string _soundName, LuaTable _soundParameters = null, bool _prependAudioIdentifier = false, float _durationSecs = 0.0f, bool _isGlobal = false, bool _shouldBroadcast = true)
        {

            var rv = PlayObjectSound_internal(_soundName, _soundParameters, _prependAudioIdentifier, _durationSecs, _isGlobal, _shouldBroadcast);

            return rv;
        }

        /// <summary>
        /// Plays a sound without parameters by passing null for the table.
        /// </summary>
        public bool PlayObjectSound(string _soundName, bool _prependAudioIdentifier = false, float _durationSecs = 0.0f, bool _isGlobal = false, bool _shouldBroadcast = true)
        {

            var rv = PlayObjectSound_internal(_soundName, null, _prependAudioIdentifier, _durationSecs, _isGlobal, _shouldBroadcast);

            return rv;
        }

        /// <summary>
        /// Shared sender for the three sound methods. Converts the parameter table, then either
        /// broadcasts to all users or sends only to this object's own user. In that second case an
        /// object without a user gives false.
        /// </summary>
        private bool PlayObjectSound_internal(string _soundName, LuaTable _soundParameters, bool _prependAudioIdentifier = false, float _durationSecs = 0.0f, bool _isGlobal = false, bool _shouldBroadcast = true, bool _isUpdate = false)
        {
            // An empty sound name is logged at Information level and gives false, before any
            // lookup.
            if (_soundName == null || _soundName == "")
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[LuaGameObj::PlayObjectSound] Invalid sound name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            //Convert LuaTable to C# Dictionary
            Dictionary<string, float> soundParameters = null;
            // Every key must be a string and every value a Lua number (double or long). For
            // example, {Volume = 0.5} becomes "Volume" -> 0.5f, while one bad entry aborts the
            // call with false and nothing is sent.
            if (_soundParameters != null)
            {
                soundParameters = new Dictionary<string, float>();
                foreach (KeyValuePair<object, object> parameter in _soundParameters)
                {
                    if (!(parameter.Key is string) || !(parameter.Value is double || parameter.Value is long))
                    {
                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[LuaGameObj::PlayObjectSound] Invalid sound parameter");
                        return false;
                    }

                    // Numbers are widened to double and then narrowed to float, so long values
                    // become floats too.
                    soundParameters[((string)parameter.Key)] = (float)Convert.ToDouble(parameter.Value);
                }
            }

            // When broadcasting, the result does not depend on whether the object has a user.
            if (_shouldBroadcast)
            {
                User.BroadcastToAllUsers(new SendPlayObjectSoundMessage
                {
                    TargetObject = objHandle,
                    SoundName = _soundName,
                    SoundParameters = soundParameters,
                    PrependAudioIdentifier = _prependAudioIdentifier,
                    DurationSecs = _durationSecs,
                    IsUpdate = _isUpdate,
                    IsGlobal = _isGlobal
                });
            }
            else
            {

                var objOwner = objHandle.GetAttachedUser();
                if (objOwner == null)
                {
                    return false;
                }

                objOwner.EnqueueMessage(new SendPlayObjectSoundMessage
                {
                    TargetObject = objHandle,
                    SoundName = _soundName,
                    SoundParameters = soundParameters,
                    PrependAudioIdentifier = _prependAudioIdentifier,
                    DurationSecs = _durationSecs,
                    IsUpdate = _isUpdate,
                    IsGlobal = _isGlobal
                });
            }

            return true;
        }

        /// <summary>
        /// Broadcasts a stop for the named sound on this object to all users; empty names and
        /// invalid handles give false.
        /// </summary>
        public bool StopObjectSound(string _soundName, bool _prependAudioIdentifier = false, float _fadeDelay = 0.0f)
        {
            if (_soundName == null || _soundName == "")
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[LuaGameObj::PlayObjectSound] Invalid sound name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendStopObjectSoundMessage
            {
                TargetObject = objHandle,
                SoundName = _soundName,
                PrependAudioIdentifier = _prependAudioIdentifier,
                FadeDelay = _fadeDelay
            });

            return true;
        }

        /// <summary>
        /// Music goes only to the user attached to this object. Objects without a user give false.
        /// </summary>
        public bool PlayMusic(string _musicName, float _time = 0.0f, float _volume = 1.0f)
        {
            if (_musicName == null || _musicName == "")
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[LuaGameObj::PlayObjectSound] Invalid music name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            var objOwner = objHandle.GetAttachedUser();
            if (objOwner == null)
            {
                return false;
            }

            objOwner.EnqueueMessage(new SendPlayMusicMessage
            {
                MusicName = _musicName,
                StartTime = (float)_time,
                Volume = _volume
            });

            return true;
        }

        /// <summary>
        /// Stopping is sent as a play message with an empty name, zero start time and zero volume.
        /// </summary>
        public bool StopMusic()
        {

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            var objOwner = objHandle.GetAttachedUser();
            if (objOwner == null)
            {
                return false;
            }

            objOwner.EnqueueMessage(new SendPlayMusicMessage
            {
                MusicName = "",
                StartTime = 0.0f,
                Volume = 0.0f
            });

            return true;
        }

        /// <summary>
        /// Broadcasts the effect from this object to all users with optional argument text. An
        /// empty name is reported through ActiveVM.luaDebugCallStack and gives false.
        /// </summary>
        public bool PlayEffectWithArgs(string _effectName, float _durationSecs = 0.0f, string _effectArgs = null)
        {
            if (_effectName == null || _effectName == "")
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::PlayEffect] Invalid effect name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendPlayEffectMessage
            {
                SourceObject = objHandle,
                EffectName = _effectName,
                DurationSecs = _durationSecs,
                EffectArgs = _effectArgs
            });

            return true;
        }

        /// <summary>
        /// Same as PlayEffectWithArgs with the arguments fixed to null.
        /// </summary>
        public bool PlayEffect(string _effectName, float _durationSecs = 0.0f)
        {
            if (_effectName == null || _effectName == "")
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::PlayEffect] Invalid effect name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendPlayEffectMessage
            {
                SourceObject = objHandle,
                EffectName = _effectName,
                DurationSecs = _durationSecs,
                EffectArgs = null
            });

            return true;
        }

        /// <summary>
        /// Shows an effect on _targetObj to this player's client only. Non-players and empty names
        /// are reported and give false, and invalid handles give false. True is returned even if no
        /// user is attached and nothing was sent.
        /// </summary>
        public bool PlayLocalEffect(LuaGameObj _targetObj, string _effectName, float _durationSecs = 0.0f, string _effectArgs = null)
        {
            if (!IsPlayer())
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::PlayLocalEffect] Only players can use this function");
                return false;
            }

            if (_effectName == null || _effectName == "")
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::PlayLocalEffect] Invalid effect name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            var objTarget = GetObjectHandle(_targetObj);
            if (!objTarget.IsValid())
            {
                return false;
            }

            var objOwner = objHandle.GetAttachedUser();
            if (objOwner != null)
            {
                // The effect's source is the target object, while the recipient is this object's
                // user.
                objOwner.EnqueueMessage(new SendPlayEffectMessage
                {
                    SourceObject = objTarget,
                    EffectName = _effectName,
                    DurationSecs = _durationSecs,
                    EffectArgs = _effectArgs
                });
            }

            return true;
        }

        /// <summary>
        /// Broadcasts a stop for the named effect on this object, with the destroy delay passed
        /// through to clients.
        /// </summary>
        public bool StopEffect(string _effectName, float _destroyDelay = 0.0f)
        {
            if (_effectName == null || _effectName == "")
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::StopEffect] Invalid effect name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendStopEffectMessage
            {
                SourceObject = objHandle,
                EffectName = _effectName,
                DestroyDelay = _destroyDelay
            });

            return true;
        }

        /// <summary>
        /// Client-only counterpart of StopEffect: the stop is about _targetObj and goes only to
        /// this object's user. Unlike PlayLocalEffect there is no player check.
        /// </summary>
        public bool StopLocalEffect(LuaGameObj _targetObj, string _effectName, float _destroyDelay = 0.0f)
        {
            if (_effectName == null || _effectName == "")
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::StopLocalEffect] Invalid effect name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            var objTarget = GetObjectHandle(_targetObj);
            if (!objTarget.IsValid())
            {
                return false;
            }

            var objOwner = objHandle.GetAttachedUser();
            if (objOwner != null)
            {
                objOwner.EnqueueMessage(new SendStopEffectMessage
                {
                    SourceObject = objTarget,
                    EffectName = _effectName,
                    DestroyDelay = _destroyDelay
                });
            }

            return true;
        }

        /// <summary>
        /// Projectile effect from this object to another object without a flight sound; the empty
        /// string is passed as the sound.
        /// </summary>
        public bool PlayProjectileEffectTo(string _effectName, LuaGameObj _targetObj, float _velocityUnitsPerSecond = 1.0f, float _durationSecs = 0.0f, string _effectArgs = null, float _destroyDelaySecs = 0.0f)
        {
            return PlayProjectileEffectTo_internal(_effectName, _targetObj, "", _velocityUnitsPerSecond, _durationSecs, _effectArgs, _destroyDelaySecs);
        }

        /// <summary>
        /// Same as PlayProjectileEffectTo but passes a flight sound through.
        /// </summary>
        public bool PlayProjectileEffectToWithSound(string _effectName, LuaGameObj _targetObj, string _flightSound, float _velocityUnitsPerSecond = 1.0f, float _durationSecs = 0.0f, string _effectArgs = null, float _destroyDelaySecs = 0.0f)
        {
            return PlayProjectileEffectTo_internal(_effectName, _targetObj, _flightSound, _velocityUnitsPerSecond, _durationSecs, _effectArgs, _destroyDelaySecs);
        }

        /// <summary>
        /// Broadcasts one effect message carrying both source and target handles plus velocity,
        /// duration, arguments, destroy delay and flight sound. False when the name is empty or
        /// either handle is invalid.
        /// </summary>
        private bool PlayProjectileEffectTo_internal(string _effectName, LuaGameObj _targetObj, string _flightSound = "", float _velocityUnitsPerSecond = 1.0f, float _durationSecs = 0.0f, string _effectArgs = null, float _destroyDelaySecs = 0.0f)
        {
            if (_effectName == null || _effectName == "")
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::PlayProjectileEffectTo] Invalid effect name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            var objTarget = GetObjectHandle(_targetObj);
            if (!objTarget.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendPlayEffectMessage
            {
                EffectName = _effectName,
                SourceObject = objHandle,
                TargetObject = objTarget,
                VelocityUnitsPerSecond = _velocityUnitsPerSecond,
                DurationSecs = _durationSecs,
                EffectArgs = _effectArgs,
                DestroyDelaySecs = _destroyDelaySecs,
                FlightSound = _flightSound
            });

            return true;
        }

        /// <summary>
        /// Projectile toward a fixed location; always sends an empty flight sound.
        /// </summary>
        public bool PlayProjectileEffectToLoc(string _effectName, Vec3 _targetLoc, float _velocityUnitsPerSecond = 1.0f, float _durationSecs = 0.0f, string _effectArgs = null, float _destroyDelaySecs = 0.0f)
        {
            return PlayProjectileEffectToLoc_internal(_effectName, _targetLoc, "", _velocityUnitsPerSecond, _durationSecs, _effectArgs, _destroyDelaySecs);
        }

        /// <summary>
        /// Like the object-target version but sets TargetLocation instead of TargetObject; only
        /// this object's handle has to be valid.
        /// </summary>
        private bool PlayProjectileEffectToLoc_internal(string _effectName, Vec3 _targetLoc, string _flightSound = "", float _velocityUnitsPerSecond = 1.0f, float _durationSecs = 0.0f, string _effectArgs = null, float _destroyDelaySecs = 0.0f)
        {
            if (_effectName == null || _effectName == "")
            {
                ActiveVM.luaDebugCallStack("[LuaGameObj::PlayProjectileEffectTo] Invalid effect name");
                return false;
            }

            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            User.BroadcastToAllUsers(new SendPlayEffectMessage
            {
                EffectName = _effectName,
                SourceObject = objHandle,
                TargetLocation = _targetLoc,
                VelocityUnitsPerSecond = _velocityUnitsPerSecond,
                DurationSecs = _durationSecs,
                EffectArgs = _effectArgs,
                DestroyDelaySecs = _destroyDelaySecs,
                FlightSound = _flightSound
            });

            return true;
        }

        #endregion

        #region Object-Message-System-Methods

        /// <summary>
        ///     Only sends a message to this object itself. If you need to send messages that affect other objects,
        ///     look at ScheduleEvent.
        /// </summary>
        public bool SendMessage(string _eventIdentifier, params object[] _eventData)
        {
            // Delivery uses the scheduled-event path: the message becomes a
            // ScriptEngineScheduledEvent of type Message with no start time set. The return value
            // is the enqueue result.
            if (_eventIdentifier == null)
            {
                var vmStackTrace = ActiveVM.GetVMStackTrace();

                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::SendMessage] EventIdentifier cannot be null " + vmStackTrace);

                return false;
            }

            // Arguments go through LuaVM.ToSerializableParams before being stored in the event.
            return GetObjectHandle().EnqueueInstanceMessage(new AddScheduledEventRequest
            {
                Event = new ScriptEngineScheduledEvent
                {
                    HandlerArgs = LuaVM.ToSerializableParams(_eventData),
                    EventType = LuaEventType.Message,
                    EventIdentifier = _eventIdentifier
                }
            }, false);
        }

        /// <summary>
        /// Sends the message locally when the id resolves to a valid handle here. Otherwise it is
        /// handed to the object database by id, so an object that is not valid here can still be
        /// addressed. Returns true after the null check on both paths.
        /// </summary>
        public bool SendMessageGlobal(string _eventIdentifier, params object[] _eventData)
        {
            if (_eventIdentifier == null)
            {
                var vmStackTrace = ActiveVM.GetVMStackTrace();

                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::SendMessage] EventIdentifier cannot be null " + vmStackTrace);

                return false;
            }

            // A valid local handle uses SendMessage, whose result is ignored here.
            if (GetObjectHandle().IsValid())
            {
                SendMessage(_eventIdentifier, _eventData);
            }
            else
            {
                // The global path is logged at Verbose level with the identifier.
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[GameObj::SendMessage(Global)] EventIdentifier: " +
                                                        _eventIdentifier);

                ObjectDatabase.Instance.SendGlobalObjectMessage(Id, _eventIdentifier,
                    LuaVM.ToSerializableParams(_eventData));
            }

            return true;
        }

        /// <summary>
        /// Queues a Timer event with no start time set. The async flag goes straight to
        /// EnqueueInstanceMessage and is the only difference between FireTimer and FireTimerAsync.
        /// </summary>
        private void FireTimerInternal(string _eventIdentifier, bool _async, params object[] _eventData)
        {
            if (_eventIdentifier == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::FireTimer] Event Identifier cannot be null");

                return;
            }

            var objHandle = GetObjectHandle();

            objHandle.EnqueueInstanceMessage(new AddScheduledEventRequest
            {
                Event = new ScriptEngineScheduledEvent
                {
                    HandlerArgs = LuaVM.ToSerializableParams(_eventData), EventType = LuaEventType.Timer,
                    EventIdentifier = _eventIdentifier
                }
            }, _async);
        }

        /// <summary>
        /// Fires the timer event through the non-async enqueue.
        /// </summary>
        public void FireTimer(string _eventIdentifier, params object[] _eventData)
        {
            FireTimerInternal(_eventIdentifier, false, _eventData);
        }

        /// <summary>
        /// Fires the timer event with the async flag set on the enqueue.
        /// </summary>
        public void FireTimerAsync(string _eventIdentifier, params object[] _eventData)
        {
            FireTimerInternal(_eventIdentifier, true, _eventData);
        }

        /// <summary>
        /// Turns an absolute UTC time into a delay from now and hands it to ScheduleTimerInternal.
        /// A time already in the past gives a negative delay, which ScheduleTimerInternal logs and
        /// refuses. The method itself returns true after its own null check.
        /// </summary>
        public bool ScheduleTimerAtUTC(DateTime _when, string _eventIdentifier, params object[] _eventData)
        {
            if (_eventIdentifier == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::ScheduleTimerAt] Event Identifier cannot be null");

                return false;
            }

            GetObjectHandle();

            // Computed against DateTime.UtcNow, so the caller's time must also be UTC for the
            // delay to be right.
            var delay = _when - DateTime.UtcNow;

            ScheduleTimerInternal(delay, _eventIdentifier, _eventData);

            return true;
        }

        /// <summary>
        /// Schedules against the server simulation clock in milliseconds rather than a delay. The
        /// time is not checked against the current clock, and the enqueue result is returned.
        /// </summary>
        public bool ScheduleTimerAtMS(ulong _serverTimeMS, string _eventIdentifier, params object[] _eventData)
        {
            if (_eventIdentifier == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::ScheduleTimerAt] Event Identifier cannot be null");

                return false;
            }

            return GetObjectHandle().EnqueueInstanceMessage(new AddScheduledEventRequest
            {
                Event = new ScriptEngineScheduledEvent
                {
                    EventType = LuaEventType.Timer,
                    EventIdentifier = _eventIdentifier,
                    StartTimeMS = _serverTimeMS,
                    HandlerArgs = LuaVM.ToSerializableParams(_eventData)
                }
            }, false);
        }

        /// <summary>
        /// Relative delay; all validation happens in ScheduleTimerInternal.
        /// </summary>
        public bool ScheduleTimerDelay(TimeSpan _delay, string _eventIdentifier, params object[] _eventData)
        {
            return ScheduleTimerInternal(_delay, _eventIdentifier, _eventData);
        }

        /// <summary>
        /// Asks for removal of the Timer event with this identifier. The request is only queued, so
        /// a check made right after may still see the timer.
        /// </summary>
        public void RemoveTimer(string _eventIdentifier)
        {
            if (_eventIdentifier == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::RemoveTimer] Event Identifier cannot be null");

                return;
            }

            GetObjectHandle().EnqueueInstanceMessage(new DelScheduledEventRequest
            {
                EventType = LuaEventType.Timer,
                EventIdentifier = _eventIdentifier
            }, false);
        }

        /// <summary>
        /// Looks for any scheduled event with this identifier, of any event type, so a pending
        /// Message event with the same name also counts.
        /// </summary>
        public bool HasTimer(string _eventIdentifier)
        {
            if (_eventIdentifier == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::HasTimer] Event Identifier cannot be null");

                return false;
            }

            var objhandle = GetObjectHandle();

            var hasTimer = false;
            objhandle.ExecuteReadOnly<ScriptEngineModel>(model =>
            {
                hasTimer = model.ScheduledEvents.Any(eventItem => eventItem.EventIdentifier == _eventIdentifier);
            });

            return hasTimer;
        }

        /// <summary>
        /// Builds the same key type the ScriptEngineModel uses for registered handlers and checks
        /// membership. A null handler set, a null identifier or an invalid handle give false.
        /// </summary>
        public bool HasEventHandler(LuaEventType _eventType, string _eventIdentifier)
        {
            if (_eventIdentifier == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::HasEventHandler] Event Identifier cannot be null");

                return false;
            }

            var objhandle = GetObjectHandle();

            // The null test here covers the handle; the lookup below would otherwise run on a
            // missing object.
            if (objhandle == null || !objhandle.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::HasEventHandler] Invalid handle");

                return false;
            }

            var eventKey = new LuaEventKey
            {
                eventType = _eventType,
                eventIdentifier = _eventIdentifier
            };

            var handlerFound = false;

            objhandle.ExecuteReadOnly<ScriptEngineModel>(model =>
            {
                handlerFound = model.RegisteredHandlers != null && model.RegisteredHandlers.Contains(eventKey);
            });

            return handlerFound;
        }

        /// <summary>
        /// Returns the time left on the first Timer event matching the identifier, zero once it is
        /// due, and null when none is found or the model cannot be read. An empty identifier
        /// throws.
        /// </summary>
        public TimeSpan? GetTimerDelay(string _identifier)
        {
            if (_identifier == null || _identifier == "")
            {
                throw new Exception("[LuaGameObj::GetTimerDelay] Invalid timer _identifier");
            }

            var objHandle = GetObjectHandle();

            ScriptEngineScheduledEvent[] eventData = null;
            // The events are copied to an array inside the read callback so the loop below works
            // on a snapshot, not the live list.
            if (!objHandle.ExecuteReadOnly<ScriptEngineModel>(component => { eventData = component.ScheduledEvents.ToArray(); }))
            {
                return null;
            }

            if (eventData == null)
            {
                return null;
            }

            foreach (var eachEvent in eventData)
            {
                if (!eachEvent.Matches(LuaEventType.Timer, _identifier))
                {
                    continue;
                }

                var curEvent = eachEvent;
                if (curEvent != null)
                {
                    var curServerTimeMS = ShardsSimulationTime.TimeMS;
                    // Checked before subtracting because both times are unsigned: a due timer
                    // would otherwise wrap around to a huge delay. For example, start 10500 and
                    // now 10000 gives 500 ms, while now 11000 gives zero.
                    if (curServerTimeMS >= curEvent.StartTimeMS)
                    {
                        return TimeSpan.Zero;
                    }

                    return TimeSpan.FromMilliseconds(curEvent.StartTimeMS - curServerTimeMS);
                }
            }

            return null;
        }

        #endregion

        #region Collision-Methods

        /// <summary>
        /// Distance between the two objects' world positions after both are converted to Vec2, so
        /// the result is a 2D distance. float.MaxValue is the answer for a nil target or for either
        /// object having no world position, such as one inside a container.
        /// </summary>
        public float DistanceFrom(LuaGameObj _target)
        {
            if (_target == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information,
                    "[LuaGameObj::DistanceFrom] Null target specified. Source: " + ActiveVM.GetVMStackTrace());
                return float.MaxValue;
            }

            var myObjHandle = GetObjectHandle();
            var targetObjHandle = GetObjectHandle(_target);

            var myPos = ObjectHelpers.GetWorldPosition(myObjHandle);
            var targetPos = ObjectHelpers.GetWorldPosition(targetObjHandle);

            if (!myPos.HasValue)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information,
                    "[LuaGameObj::DistanceFrom] Source object does not have a world position (in container?). Id: " +
                    myObjHandle.ObjectId + ", Source: " + ActiveVM.GetVMStackTrace());
                return float.MaxValue;
            }

            if (!targetPos.HasValue)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information,
                    "[LuaGameObj::DistanceFrom] Dest object does not have a world position (in container?). Id: " +
                    targetObjHandle.ObjectId + ", Source: " + ActiveVM.GetVMStackTrace());
                return float.MaxValue;
            }

            // Conversion to Vec2 happens only after both positions are known to exist.
            var posSource = new Vec2(myPos.Value);
            var posDest = new Vec2(targetPos.Value);

            return posSource.Distance(posDest);
        }

        /// <summary>
        /// Same checks and 2D conversion as DistanceFrom but returns the squared distance. Failures
        /// still give float.MaxValue, not its square.
        /// </summary>
        public float DistanceFromSquared(LuaGameObj _target)
        {
            if (_target == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information,
                    "[LuaGameObj::DistanceFromSquared] Null target specified. Source: " + ActiveVM.GetVMStackTrace());
                return float.MaxValue;
            }

            var myObjHandle = GetObjectHandle();
            var targetObjHandle = GetObjectHandle(_target);

            var myPos = ObjectHelpers.GetWorldPosition(myObjHandle);
            var targetPos = ObjectHelpers.GetWorldPosition(targetObjHandle);

            if (!myPos.HasValue)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information,
                    "[LuaGameObj::DistanceFromSquared] Source object does not have a world position (in container?). Id: " +
                    myObjHandle.ObjectId + ", Source: " + ActiveVM.GetVMStackTrace());
                return float.MaxValue;
            }

            if (!targetPos.HasValue)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information,
                    "[LuaGameObj::DistanceFromSquared] Dest object does not have a world position (in container?). Id: " +
                    targetObjHandle.ObjectId + ", Source: " + ActiveVM.GetVMStackTrace());
                return float.MaxValue;
            }

            var posSource = new Vec2(myPos.Value);
            var posDest = new Vec2(targetPos.Value);

            return posSource.DistanceSquared(posDest);
        }

        #endregion

        #region Player-Methods

        /// <summary>
        /// Player test through ObjectHelpers; Destroy, KickUser, DeleteCharacter and
        /// PlayLocalEffect use the same check.
        /// </summary>
        public bool IsPlayer()
        {
            return ObjectHelpers.IsPlayer(GetObjectHandle());
        }

        /// <summary>
        /// Prefers the online user's id, and otherwise falls back to the character info cache so
        /// offline characters can still be mapped. Null when neither source knows the id.
        /// </summary>
        public string GetAttachedUserId()
        {
            var objHandle = GetObjectHandle();
            if (objHandle != null)
            {
                var user = objHandle.GetAttachedUser();
                if (user != null)
                {
                    return user.UserId;
                }
            }

            var entry = GameplayModule.ServerInstance.CharInfoCache.GetCharacterInfo(Id);
            if (entry != null)
            {
                return entry.UserId;
            }

            return null;
        }

        /// <summary>
        /// Forwarded to the attached user; objects without a user are silently ignored.
        /// </summary>
        public void RTSCameraToggle(bool enable)
        {
            var objHandle = GetObjectHandle();
            if (objHandle != null)
            {
                objHandle.GetAttachedUser()?.RTSCameraToggle(enable);
            }
        }

        /// <summary>
        /// Same as RTSCameraToggle; enableIfNot is passed through to the user unchanged.
        /// </summary>
        public void RTSCameraSetPosition(Vec3 worldPosition, bool enableIfNot = true)
        {
            var objHandle = GetObjectHandle();
            if (objHandle != null)
            {
                objHandle.GetAttachedUser()?.RTSCameraSetPosition(worldPosition, enableIfNot);
            }
        }

        /// <summary>
        /// 0 for objects without an attached user, which callers cannot tell apart from a user with
        /// no used slots.
        /// </summary>
        public int GetUsedCharacterSlots()
        {
            var objHandle = GetObjectHandle();
            if (objHandle != null)
            {
                var user =objHandle.GetAttachedUser();
                if (user != null)
                {
                    return user.UsedCharacterSlots;
                }
            }

            return 0;
        }

        #endregion

        #region NPC-Methods

        /// <summary>
        /// Maps the two flags to one frozen state: both gives MoveAndTurnFrozen, move only gives
        /// MoveFrozen, neither gives NotFrozen, and turn only throws. An update is sent, and true
        /// returned, only when the state actually changes. Objects without a
        /// MobilePositionComponentModel give false.
        /// </summary>
        public bool SetMobileFrozen(bool _moveFrozen, bool _turnFrozen)
        {
            if (_turnFrozen && !_moveFrozen)
            {
                throw new Exception("[LuaGameObj::SetMobileFrozen] You can not set a mob to be turn frozen and not move frozen!");
            }

            var objhandle = GetObjectHandle();
            var oldFrozenState = MobileFrozenState.NotFrozen;

            // The old state is read first so an unchanged request sends nothing.
            if (objhandle.ExecuteReadOnly<MobilePositionComponentModel>(model =>
            {
                oldFrozenState = model.FrozenState;
            }))
            {
                var newFrozenState = MobileFrozenState.NotFrozen;

                if (_moveFrozen && _turnFrozen)
                {
                    newFrozenState = MobileFrozenState.MoveAndTurnFrozen;
                }
                else if (_moveFrozen)
                {
                    newFrozenState = MobileFrozenState.MoveFrozen;
                }

                // The update result is ignored; the true below only means a change was requested.
                if (oldFrozenState != newFrozenState)
                {
                    // When freezing, the current facing and position are captured and sent along
                    // with the new state. When unfreezing, both stay null.
                    float? curFacingAngle =  null;
                    Vec3? curPosition =  null;
                    if (newFrozenState != MobileFrozenState.NotFrozen)
                    {
                        curFacingAngle = ObjectHelpers.GetFacing(objhandle);
                        curPosition = ObjectHelpers.GetWorldPosition(objhandle);
                    }

                    ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                        new MobilePositionComponentUpdateRequest
                        {
                            Origin = curPosition,
                            FacingAngle = curFacingAngle,
                            ForcePlayer = true,
                            FrozenState = newFrozenState
                        });

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With checkTurn, only MoveAndTurnFrozen counts. Without it, either frozen state does.
        /// Objects without the position model give false.
        /// </summary>
        public bool IsMobileFrozen(bool checkTurn = true)
        {
            var objhandle = GetObjectHandle();
            var frozenState = MobileFrozenState.NotFrozen;
            var result = false;
            if (objhandle.ExecuteReadOnly<MobilePositionComponentModel>(model =>
            {
                frozenState = model.FrozenState;
            }))
            {
                if (checkTurn)
                {
                    result = frozenState == MobileFrozenState.MoveAndTurnFrozen;
                }
                else
                {
                    result = frozenState == MobileFrozenState.MoveFrozen ||
                             frozenState == MobileFrozenState.MoveAndTurnFrozen;
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Sends a CloakObjectRequest only when the state differs from the stored IsCloaked flag.
        /// True means a change was requested, not that it succeeded.
        /// </summary>
        public bool SetCloak(bool _isCloaked)
        {
            var objHandle = GetObjectHandle();

            var wasCloaked = false;
            if (objHandle.ExecuteReadOnly<BaseComponentModel>(model => { wasCloaked = model.IsCloaked; }))
            {
                if (wasCloaked != _isCloaked)
                {
                    ActiveScriptComponent.ExecuteComponentUpdate(objHandle, new CloakObjectRequest
                    {
                        isCloaked = _isCloaked
                    });

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// False both for uncloaked objects and for objects whose base component cannot be read.
        /// </summary>
        public bool IsCloaked()
        {
            var objHandle = GetObjectHandle();

            var wasCloaked = false;
            objHandle.ExecuteReadOnly<BaseComponentModel>(model => { wasCloaked = model.IsCloaked; });

            return wasCloaked;
        }

        /// <summary>
        /// Checks the world position against the named region through the world data manager.
        /// Objects without a world position, such as contained items, give false.
        /// </summary>
        public bool IsInRegion(string _regionName)
        {
            var myPos = ObjectHelpers.GetWorldPosition(GetObjectHandle());

            if (myPos != null)
            {
                return ObjectDatabase.Instance.WorldDataManagerRef.IsInRegion(_regionName, myPos.Value);
            }

            return false;
        }

        #region ClientServer-Message-Methods

        /// <summary>
        /// Sends named script data to this object's client. False for invalid handles and for
        /// objects with no attached user; the second case is logged at Verbose level with the
        /// stack.
        /// </summary>
        public bool SendClientMessage(string _messageName, object _messageData = null)
        {
            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }


            var objOwner = objHandle.GetAttachedUser();
            if (objOwner == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose,
                    "[LuaGameObj::SendClientMessage] Attempted to send client message to non-player object " + Id +
                    " Stack: " + ActiveVM.GetVMStackTrace());

                return false;
            }

            objOwner.EnqueueMessage(new SendScriptClientMessage
            {
                ClientMessageName = _messageName,
                MessageData = _messageData
            });

            return true;
        }

        #endregion

        /// <summary>
        /// Queues a DestroyObjectRequest on the object database. False for an invalid handle, and
        /// player objects throw. When a response identifier is given, the completion event goes to
        /// the active VM's own object, which may not be the one being destroyed, together with the
        /// serialized extra arguments.
        /// </summary>
        public bool Destroy(string _responseIdentifier = null, params object[] _extraEventArgs)
        {
            var objHandle = GetObjectHandle();
            if (!objHandle.IsValid())
            {
                return false;
            }

            // Player objects are refused by throwing, not by returning false.
            if (ObjectHelpers.IsPlayer(objHandle))
            {
                throw new Exception("[LuaGameObj::Destroy] Attempted to destroy player object");
            }
            
            // We want to send a response when we are DONE destroying the handle, so put a response on 
            //  the object database message.
            ObjectDatabase.Instance.EnqueueMessage(new DestroyObjectRequest
            {
                ResponseObj = _responseIdentifier == null ? null : LuaVM.ActiveVM.ThisObjectHandle,
                ObjectId = Id,
                EventIdentifier = _responseIdentifier,
                ExtraEventArgs = LuaVM.ToSerializableParams(_extraEventArgs)
            }, true);

            // True only means the request was queued.
            return true;
        }
        
        
        /// <summary>
        /// Asks this object's client to pick any object. The chosen object is reported to
        /// _callbackObject's id, or to this object's id when that is nil. False when no user is
        /// attached.
        /// </summary>
        public bool RequestClientTargetAnyObj(LuaGameObj _callbackObject, string _eventIdentifier)
        {
            var objOwner = GetObjectHandle().GetAttachedUser();
            if (objOwner == null)
            {
                return false;
            }

            var objectId = _callbackObject != null ? _callbackObject.Id : Id;

            objOwner.EnqueueMessage(new SendRequestClientTargetMessage
            {
                CallbackId = objectId,
                EventIdentifier = _eventIdentifier,
                RequestType = SendRequestClientTargetMessage.TargetType.AnyObject
            });

            return true;
        }

        /// <summary>
        /// Same as RequestClientTargetAnyObj but requests the DynObject target type.
        /// </summary>
        public bool RequestClientTargetGameObj(LuaGameObj _callbackObject, string _eventIdentifier)
        {
            var objOwner = GetObjectHandle().GetAttachedUser();
            if (objOwner == null)
            {
                return false;
            }

            var objectId = _callbackObject != null ? _callbackObject.Id : Id;

            objOwner.EnqueueMessage(new SendRequestClientTargetMessage
            {
                CallbackId = objectId,
                EventIdentifier = _eventIdentifier,
                RequestType = SendRequestClientTargetMessage.TargetType.DynObject
            });

            return true;
        }

        /// <summary>
        /// Location targeting with no preview: preview id 0, no bundle, zero rotation and unit
        /// scale.
        /// </summary>
        public bool RequestClientTargetLoc(LuaGameObj _callbackObject, string _eventIdentifier)
        {
            var objOwner = GetObjectHandle().GetAttachedUser();
            if (objOwner == null)
            {
                return false;
            }

            uint previewId = 0;
            string previewCustomAssetBundle = null;
            

            var objectId = _callbackObject != null ? _callbackObject.Id : Id;

            objOwner.EnqueueMessage(new SendRequestClientTargetMessage
            {
                CallbackId = objectId,
                EventIdentifier = _eventIdentifier,
                RequestType = SendRequestClientTargetMessage.TargetType.Loc,
                PreviewId = previewId,
                PreviewCustomAssetBundle = previewCustomAssetBundle,
                Rot = Vec3.Zero,
                Scale = Vec3.One
            });

            return true;
        }

        /// <summary>
        /// Location targeting with a ghost preview of a template. The template's icon id and bundle
        /// fill the preview fields, and the Lua doubles for offset, snap and alpha are narrowed to
        /// float. With no template the preview id stays 0. Alpha defaults to 1.0.
        /// </summary>
        public bool RequestClientTargetLocPreview(LuaGameObj _callbackObject, string _eventIdentifier, 
            string _previewTemplate, Vec3 previewRotation, Vec3 previewScale,
            double offsetX = 0.0, double offsetZ = 0.0, double snapX = 0.0, double snapZ = 0.0, double alpha = 1.0)
        {
            var objOwner = GetObjectHandle().GetAttachedUser();
            if (objOwner == null)
            {
                return false;
            }

            uint previewId = 0;
            string previewCustomAssetBundle = null;
            if (_previewTemplate != null)
            {
                // This overload returns only the icon id and bundle; its result is not checked, so
                // an unknown template leaves the defaults above.
                ObjectProvider.GetAppearanceForTemplate(_previewTemplate, out previewId,
                    out previewCustomAssetBundle);
            }

            var objectId = _callbackObject != null ? _callbackObject.Id : Id;

            objOwner.EnqueueMessage(new SendRequestClientTargetMessage
            {
                CallbackId = objectId,
                EventIdentifier = _eventIdentifier,
                RequestType = SendRequestClientTargetMessage.TargetType.Loc,
                PreviewId = previewId,
                PreviewCustomAssetBundle = previewCustomAssetBundle,
                Rot = previewRotation,
                Scale = previewScale,
                OffsetX = (float) offsetX,
                OffsetZ = (float) offsetZ,
                SnapX = (float) snapX,
                SnapZ = (float) snapZ,
                Alpha = (float) alpha
            });

            return true;
        }
        


        /// <summary>
        /// Like RequestClientTargetLocPreview but names a prefab directly instead of a template,
        /// and its alpha defaults to 0.0 instead of 1.0.
        /// </summary>
        public bool RequestClientTargetLocPrefabPreview(LuaGameObj _callbackObject, string _eventIdentifier,
            string _previewPrefab, Vec3 previewRotation, Vec3 previewScale,
            double offsetX = 0.0, double offsetZ = 0.0, double snapX = 0.0, double snapZ = 0.0, double alpha = 0.0)
        {
            var objOwner = GetObjectHandle().GetAttachedUser();
            if (objOwner == null)
            {
                return false;
            }

            var objectId = _callbackObject != null ? _callbackObject.Id : Id;

            objOwner.EnqueueMessage(new SendRequestClientTargetMessage
            {
                CallbackId = objectId,
                EventIdentifier = _eventIdentifier,
                RequestType = SendRequestClientTargetMessage.TargetType.Loc,

                PreviewPrefab = _previewPrefab,

                Rot = previewRotation,
                Scale = previewScale,
                OffsetX = (float) offsetX,
                OffsetZ = (float) offsetZ,
                SnapX = (float) snapX,
                SnapZ = (float) snapZ,
                Alpha = (float) alpha
            });

            return true;
        }

        /// <summary>
        /// False when this object has no world position; otherwise defers to GameplayCollision with
        /// the given height.
        /// </summary>
        public bool HasLineOfSightToLoc(Vec3 _location, float _height = 0.0f)
        {
            var objPosition = ObjectHelpers.GetWorldPosition(GetObjectHandle());
            if (!objPosition.HasValue)
            {
                return false;
            }
            
            return GameplayCollision.HasLineOfSight(objPosition.Value, _location, _height);
        }

        /// <summary>
        /// Uses the overload that takes the target's handle, so the target's position is resolved
        /// inside GameplayCollision.
        /// </summary>
        public bool HasLineOfSightToObj(LuaGameObj _targetObj, float _height = 0.0f)
        {
            var objPosition = ObjectHelpers.GetWorldPosition(GetObjectHandle());
            if (!objPosition.HasValue)
            {
                return false;
            }

            var targetObjHandle = GetObjectHandle(_targetObj);
            return GameplayCollision.HasLineOfSight(objPosition.Value, targetObjHandle, _height);
        }

        #region USER-Methods

        /// <summary>
        /// An attached user's current level wins. The command_object template is treated as Admin,
        /// and every other object without a user is Player.
        /// </summary>
        public AccessLevel GetAccessLevel()
        {
            var objectHandle = GetObjectHandle();
            var objectUser = objectHandle.GetAttachedUser();
            if (objectUser != null)
            {
                return objectUser.CurrentAccessLevel;
            }

            if (ObjectHelpers.GetCreationTemplate(objectHandle) == "command_object")
            {
                // This is required for runcommand to work from the client.
                return AccessLevel.Admin;
            }

            return AccessLevel.Player;
        }

        /// <summary>
        /// Compares enum values with &gt;=, so the AccessLevel ordering decides who passes.
        /// command_object always passes, and other objects without a user never do.
        /// </summary>
        public bool HasAccessLevel(AccessLevel _accessRequired)
        {
            var objectHandle = GetObjectHandle();
            var objectUser = objectHandle.GetAttachedUser();
            if (objectUser != null)
            {
                return objectUser.CurrentAccessLevel >= _accessRequired;
            }

            if (ObjectHelpers.GetCreationTemplate(objectHandle) == "command_object")
            {
                // This is required for runcommand to work from the client.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the closest uncontained object found by _searcher, measured by squared distance
        /// from this object. Contained callers and callers without a world position give null. A
        /// strict &lt; keeps the first of several equally close results.
        /// </summary>
        public LuaGameObj FindNearestObject(ObjectSearcher _searcher = null)
        {
            var objHandle = GetObjectHandle();
            // A contained caller has no meaningful world distance, so it gets null before any
            // search.
            if (ObjectHelpers.IsInContainer(objHandle, false))
            {
                return null;
            }

            var myPos = ObjectHelpers.GetWorldPosition(objHandle);
            if (!myPos.HasValue)
            {
                return null;
            }

            ThreadSafeObjectHandle result = null;

            var closestDistance = float.MaxValue;

            var searchResults = ObjectDatabase.Instance.Search(_searcher, objHandle);
            foreach (var eachObjHandle in searchResults)
            {
                // Contained results are skipped for the same reason.
                if (ObjectHelpers.IsInContainer(eachObjHandle, false))
                {
                    continue;
                }

                var eachPos = ObjectHelpers.GetWorldPosition(eachObjHandle);
                if (eachPos != null)
                {
                    var curDistance = myPos.Value.DistanceSquared(eachPos.Value);
                    if (curDistance < closestDistance)
                    {
                        result = eachObjHandle;
                        closestDistance = curDistance;
                    }
                }
            }

            if (result == null)
            {
                return null;
            }

            return new LuaGameObj(result.ObjectId);
        }

        #endregion

        #region SetScale

        /// <summary>
        /// Applies the scale through a synchronous update and returns whether it succeeded.
        /// </summary>
        public bool SetScale(Vec3 scale)
        {
            var objhandle = GetObjectHandle();

            return ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new ScaleComponentUpdateRequest
            {
                NewScale = scale
            });
        }

        /// <summary>
        /// Defaults to unit scale when the base component cannot be read.
        /// </summary>
        public Vec3 GetScale()
        {
            var objhandle = GetObjectHandle();
            var scale = new Vec3(1.0f,1.0f,1.0f);

            objhandle.ExecuteReadOnly<BaseComponentModel>(model =>
                scale = model.Scale
                );

            return scale;
        }

        #endregion

        #region User methods

        /// <summary>
        /// Throws for non-players. A player with no attached user is ignored without error.
        /// </summary>
        public void KickUser(string _reason)
        {
            var objHandle = GetObjectHandle();
            if (!ObjectHelpers.IsPlayer(objHandle))
            {
                throw new Exception("[LuaGameObj::KickUser] KickUser only works on players!");
            }

            var myUser = objHandle.GetAttachedUser();
            if (myUser != null)
            {
                myUser.EnqueueMessage(new DoKickUserMessage
                {
                    Reason = _reason
                });
            }
        }

        /// <summary>
        /// Same guard as KickUser, then asks the attached user to delete the character.
        /// </summary>
        public void DeleteCharacter()
        {
            var objHandle = GetObjectHandle();
            if (!ObjectHelpers.IsPlayer(objHandle))
            {
                throw new Exception("[LuaGameObj::DeleteCharacter] DeleteCharacter only works on players!");
            }

            var myUser = objHandle.GetAttachedUser();
            if (myUser != null)
            {
                myUser.EnqueueMessage(new DeleteCharacterRequestMessage());
            }
        }

        /// <summary>
        /// 0 for objects without a user; otherwise the user's current object update range.
        /// </summary>
        public float GetUpdateRange()
        {
            var myUser = GetObjectHandle().GetAttachedUser();
            var toReturn = 0.0f;
            if (myUser != null)
            {
                toReturn = myUser.ObjectUpdateRange;
            }

            return toReturn;
        }

        #endregion

        #region Script-Events

        /// <summary>
        /// Queues an event of any type and identifier on this object through the scheduled-event
        /// path, with no start time and no null check.
        /// </summary>
        public void TriggerEvent(LuaEventType _eventType, string _eventIdentifier, params object[] _eventData)
        {
            GetObjectHandle().EnqueueInstanceMessage(new AddScheduledEventRequest
            {
                Event = new ScriptEngineScheduledEvent
                {
                    EventType = _eventType,
                    EventIdentifier = _eventIdentifier,
                    HandlerArgs = LuaVM.ToSerializableParams(_eventData)
                }
            }, false);
        }

        #endregion

        #region AccessPropMethods
        
        /// <summary>
        /// In standalone mode without a login server connection it gives false. Otherwise the
        /// update is applied and true is returned whatever the update's result.
        /// </summary>
        public bool SetAccountProp(string _propName, string _propValue)
        {
            if(GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
            {
                // don't bother with login server connection in standalone or when not connected
                if (!GameplayModule.ServerInstance.LoginServerConnected)
                {
                    return false;
                }
            }

            var objectHandle = GetObjectHandle();
            ActiveScriptComponent.ExecuteComponentUpdate(objectHandle, new SetAccountPropUpdate
            {
                PropertyName = _propName,
                PropertyValue = _propValue
            });
            return true;
        }
        
        /// <summary>
        /// Null when the property is not set or the object has no AccountPropComponentModel.
        /// </summary>
        public string GetAccountProp(string _propName)
        {
            var objectHandle = GetObjectHandle();
            string propValue = null;
            
            objectHandle.ExecuteReadOnly<AccountPropComponentModel>(model =>
            {
                model.AccountProperties.TryGetValue(_propName, out propValue);
            });

            return propValue;
        }

        /// <summary>
        /// Converts every account property to a Lua table; null when the component is absent.
        /// </summary>
        public LuaTableProxy GetAllAccountProps()
        {
            var objectHandle = GetObjectHandle();
            LuaTableProxy allProps = null;

            objectHandle.ExecuteReadOnly<AccountPropComponentModel>(model =>
            {
                allProps = model.AccountProperties.ToLuaTable();
            });

            return allProps;
        }

        #endregion
        
        /// <summary>
        /// Forwarded to the attached user only; objects without a user do nothing.
        /// </summary>
        public void RequestItemFulfillments()
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user != null)
            {
                user.EnqueueMessage(new GetItemFulfillmentsMessage());
            }
        }

        /// <summary>
        /// Forwards the transaction id to the attached user; nothing happens without a user.
        /// </summary>
        public void CompleteItemFulfillment(string _transactionId)
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user != null)
            {
                user.EnqueueMessage(new CompleteItemFulfillmentMessage
                {
                    TransactionId = _transactionId
                });
            }
        }

        /// <summary>
        /// Passes the user id and this object's handle to User.RequestAddCurrency, with the event
        /// identifier for the reply. Nothing happens without a user.
        /// </summary>
        public void RequestAddCurrency(string _currencyType, int _amount, string _eventIdentifier)
        {
            var objHandle = GetObjectHandle();
            var user = objHandle.GetAttachedUser();
            if (user != null)
            {
                User.RequestAddCurrency(user.UserId, _currencyType, _amount, objHandle, _eventIdentifier);
            }
        }

        /// <summary>
        /// Same as RequestAddCurrency for item fulfillments.
        /// </summary>
        public void RequestAddItemFulfillment(string _fulfillmentName, int _amount, string _eventIdentifier)
        {
            var objHandle = GetObjectHandle();
            var user = objHandle.GetAttachedUser();
            if (user != null)
            {
                User.RequestAddItemFulfillment(user.UserId, _fulfillmentName, _amount, objHandle, _eventIdentifier);
            }
        }

        #region USER-Methods-Client

        /// <summary>
        /// -1 is the default and stands for the server's default range; any other value is narrowed
        /// to float and applied as is.
        /// </summary>
        public void SetUpdateRange(double _updateRange = -1.0)
        {
            var myUser = GetObjectHandle().GetAttachedUser();
            if (myUser != null)
            {
                if (_updateRange == -1.0)
                {
                    _updateRange = User.c_defaultUpdateRange;
                }

                myUser.ModifyObjectUpdateRange((float) _updateRange);
            }
        }

        /// <summary>
        /// Sets the user's flag directly; no message is queued.
        /// </summary>
        public void SetHideNearbyMobiles(bool _hideMobiles = false)
        {
            var myUser = GetObjectHandle().GetAttachedUser();
            if (myUser != null)
            {
                myUser.HideNearbyMobiles = _hideMobiles;
            }
        }

        /// <summary>
        /// Sends a dynamic window to this object's client. Callbacks go to _responseObj, or to the
        /// active VM's own object when it is nil. A missing user or a nil window throws, unlike
        /// CloseDynamicWindow, which just does nothing.
        /// </summary>
        public void OpenDynamicWindow(DynamicWindow _window, LuaGameObj _responseObj = null)
        {
            var objhandle = GetObjectHandle();
            var myHandle = LuaVM.ActiveVM.ThisObjectHandle.ObjectId;
            
            if (_responseObj != null)
            {
                myHandle = _responseObj.Id;
            }
            
            var lpUser = objhandle.GetAttachedUser();
            if (lpUser != null && _window != null)
            {
                lpUser.EnqueueMessage(new SendOpenDynamicWindowMessage
                {
                    WindowRef = _window,
                    CallbackId = myHandle
                });
            } 
            else
            {
                throw new ShardsException("[LuaVM][OpenDynamicWindow] Invalid arguments to OpenDynamicWindow. One or more arguments is nil.");
            }
        }

        /// <summary>
        /// Silently does nothing without a user or window id.
        /// </summary>
        public void CloseDynamicWindow(string _windowId)
        {
            var objhandle = GetObjectHandle();
            var lpUser = objhandle.GetAttachedUser();
            if (lpUser != null && _windowId != null)
            {
                lpUser.EnqueueMessage(new SendCloseDynamicWindowMessage
                {
                    WindowId = _windowId
                });
            }
        }

        /// <summary>
        /// The message carries this object's id together with the window settings. Nothing happens
        /// without a user.
        /// </summary>
        public void OpenHtmlWindow(string _windowId, string _StartUrl, double _Width, double _Height, double _StartX = 0, double _StartY = 0, string _WindowAnchor = "")
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user != null)
            {
                user.EnqueueMessage(new SendOpenHtmlWindowMessage
                {
                    WindowId = _windowId,
                    ObjectId = id,
                    StartUrl = _StartUrl,
                    Width = _Width,
                    Height = _Height,
                    StartX = _StartX,
                    StartY = _StartY,
                    WindowAnchor = _WindowAnchor
                });
            }
        }

        /// <summary>
        /// Forwarded to the attached user; ignored when there is none.
        /// </summary>
        public void CloseHtmlWindow(string _windowId)
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user != null)
            {
                user.EnqueueMessage(new SendCloseHtmlWindowMessage
                {
                    WindowId = _windowId
                });
            }
        }

        /// <summary>
        /// The script text goes to the named window on this object's client; ignored when no user
        /// is attached.
        /// </summary>
        public void ExecuteJavascript(string _windowId, string Javascript)
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user != null)
            {
                user.EnqueueMessage(new SendExecuteJavascriptMessage
                {
                    WindowId = _windowId,
                    Javascript = Javascript
                });
            }
        }

        /// <summary>
        /// The icon id is the base component's ClientId; 0 when the component cannot be read.
        /// </summary>
        public uint GetIconId()
        {
            var objHandle = GetObjectHandle();

            var iconId = 0u;
            string customAssetBundle = null;
            objHandle.ExecuteReadOnly<BaseComponentModel>(item =>
            {
                iconId = item.ClientId;
                customAssetBundle = item.CustomAssetBundle;
            });

            return iconId;
        }
        
        /// <summary>
        /// Returns the base component's CustomAssetBundle, with "" in place of null.
        /// </summary>
        public string GetAssetBundleName()
        {
            var objHandle = GetObjectHandle();

            var iconId = 0u;
            string customAssetBundle = null;
            objHandle.ExecuteReadOnly<BaseComponentModel>(item =>
            {
                iconId = item.ClientId;
                customAssetBundle = item.CustomAssetBundle;
            });

            if (customAssetBundle != null)
                return customAssetBundle;

            return "";
        }

        /// <summary>
        /// Sends a context menu built from the values of _menuOptions. Every key must be a number
        /// and every value a string, otherwise it throws. Items are added in the table's
        /// enumeration order, and an empty table sends nothing. Responses go to _responseObj or, by
        /// default, this object; without a user the call returns quietly.
        /// </summary>
        public void OpenCustomContextMenu(string _responseId, string _title, LuaTable _menuOptions,
            LuaGameObj _responseObj = null)
        {
            var objhandle = GetObjectHandle();
            var myHandle = Id;
            if (_responseObj != null)
            {
                myHandle = _responseObj.Id;
            }

            var lpUser = objhandle.GetAttachedUser();
            if (lpUser == null)
            {
                return;
            }

            var menuOptions = new List<string>();

            foreach (KeyValuePair<object, object> item in _menuOptions)
            {
                if (!(item.Key is double || item.Key is long) || !(item.Value is string))
                {
                    throw new ShardsException(
                        "[LuaVM][OpenCustomContextMenu] Invalid menu options. Array of strings is expected");
                }

                menuOptions.Add((string) item.Value);
            }

            // An empty list is dropped here rather than sending a menu with no entries.
            if (menuOptions.Count > 0)
            {
                lpUser.EnqueueMessage(new OpenCustomContextMenuMessage
                {
                    ResponseId = _responseId,
                    ResponseObj = myHandle,
                    Title = _title,
                    MenuItems = menuOptions.ToArray()
                });
            }
        }

        #endregion

        #region STAT-Getter/Setter-Methods

        /// <summary>
        /// True when the named stat exists and is a RegeneratingObjectStatsEntry.
        /// </summary>
        public bool IsRegeneratingStat(string _name)
        {
            var objhandle = GetObjectHandle();

            var result = false;

            objhandle.ExecuteReadOnly<ObjectStatsComponentModel>(item =>
            {
                if (item.StatsEntries.TryGetValue(_name, out var curEntry))
                {
                    result = curEntry is RegeneratingObjectStatsEntry;
                }
            });

            return result;
        }

        /// <summary>
        /// Returns the current value widened from float to double, or 0 when the stat or the stats
        /// component is missing.
        /// </summary>
        public double GetStatValue(string _name)
        {
            var objhandle = GetObjectHandle();

            var statValue = 0.0f;

            objhandle.ExecuteReadOnly<ObjectStatsComponentModel>(item =>
            {
                if (item.StatsEntries.TryGetValue(_name, out var curEntry))
                {
                    statValue = curEntry.CurValue;
                }
            });

            return statValue;
        }

        /// <summary>
        /// Builds a table keyed by stat name. Regenerating stats map to {Type="Regen", MaxValue,
        /// Value, RegenRate} and others to {Type="Simple", Value}. Objects without a stats
        /// component give an empty table.
        /// </summary>
        public LuaTableProxy GetAllStats()
        {
            var allStatsTable = new LuaTableProxy();

            var statsHandle = GetObjectHandle().GetComponentModelHandleByType(typeof(ObjectStatsComponentModel));
            if (statsHandle == null)
            {
                return allStatsTable;
            }

            // Takes the model through AquireReadLock on the component handle instead of
            // ExecuteReadOnly; a null result gives the empty table.
            var model = statsHandle.AquireReadLock() as ObjectStatsComponentModel;
            if (model == null)
            {
                return allStatsTable;
            }

            foreach (var statPair in model.StatsEntries)
            {
                var key = statPair.Key;
                var entry = statPair.Value;
                var valueResult = new LuaTableProxy();

                // Only regenerating entries have a maximum and a regen rate, so simple entries get
                // fewer fields.
                if (entry is RegeneratingObjectStatsEntry)
                {
                    var curEntry = entry as RegeneratingObjectStatsEntry;
                    valueResult.TableData[LuaTableItem.Create("Type")] = LuaTableItem.Create("Regen");
                    valueResult.TableData[LuaTableItem.Create("MaxValue")] = LuaTableItem.Create((double) curEntry.MaxValue);
                    valueResult.TableData[LuaTableItem.Create("Value")] = LuaTableItem.Create((double) curEntry.CurValue);
                    valueResult.TableData[LuaTableItem.Create("RegenRate")] = LuaTableItem.Create((double) curEntry.RegenRate);
                }
                else
                {
                    valueResult.TableData[LuaTableItem.Create("Type")] = LuaTableItem.Create("Simple");
                    valueResult.TableData[LuaTableItem.Create("Value")] = LuaTableItem.Create((double) entry.CurValue);
                }

                // The key is wrapped with CreateDynamic so it keeps its original type in the Lua
                // table.
                allStatsTable.TableData[LuaTableItem.CreateDynamic(key)] =
                    LuaTableItem.Create(valueResult);
            }

            return allStatsTable;
        }

        /// <summary>
        /// float.MaxValue for missing stats and for simple stats, which have no maximum.
        /// </summary>
        public double GetStatMaxValue(string _name)
        {
            var objhandle = GetObjectHandle();

            var maxValue = float.MaxValue;

            objhandle.ExecuteReadOnly<ObjectStatsComponentModel>(item =>
            {
                if (item.StatsEntries.TryGetValue(_name, out var curEntry) && curEntry is RegeneratingObjectStatsEntry)
                {
                    maxValue = (curEntry as RegeneratingObjectStatsEntry).MaxValue;
                }
            });

            return maxValue;
        }

        /// <summary>
        /// 0 for missing stats and for stats that do not regenerate.
        /// </summary>
        public double GetStatRegenRate(string _name)
        {
            var objhandle = GetObjectHandle();

            var regenValue = 0.0f;

            objhandle.ExecuteReadOnly<ObjectStatsComponentModel>(item =>
            {
                if (item.StatsEntries.TryGetValue(_name, out var curEntry) && curEntry is RegeneratingObjectStatsEntry)
                {
                    regenValue = (curEntry as RegeneratingObjectStatsEntry).RegenRate;
                }
            });

            return regenValue;
        }

        /// <summary>
        /// The Lua double is narrowed to float before the synchronous update.
        /// </summary>
        public void SetStatValue(string _name, double _value)
        {
            var objhandle = GetObjectHandle();

            ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new SetObjectStatValueRequest(_name, (float) _value));
        }

        /// <summary>
        /// Narrowed to float like SetStatValue.
        /// </summary>
        public void SetStatMaxValue(string _name, double _value)
        {
            var objhandle = GetObjectHandle();

            ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new SetObjectStatMaxValueRequest(_name, (float) _value));
        }

        /// <summary>
        /// Narrowed to float like SetStatValue.
        /// </summary>
        public void SetStatRegenRate(string _name, double _value)
        {
            var objhandle = GetObjectHandle();

            ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new SetObjectStatRegenRateRequest(_name, (float) _value));
        }

        /// <summary>
        /// The text is parsed with Enum.Parse, which is case-sensitive and throws for names that
        /// are not in StatVisibilityOption.
        /// </summary>
        public void SetStatVisibility(string _name, string _visibility)
        {
            var objhandle = GetObjectHandle();

            var visibilityOption =
                (ObjectStatsComponentModel.StatVisibilityOption) Enum.Parse(
                    typeof(ObjectStatsComponentModel.StatVisibilityOption), _visibility);

            ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new SetObjectStatVisibilityRequest(_name, visibilityOption));
        }

        /// <summary>
        /// Private is returned when the stats component cannot be read; the enum name is returned
        /// as text.
        /// </summary>
        public string GetStatVisibility(string _name)
        {
            var objhandle = GetObjectHandle();

            var visibility = ObjectStatsComponentModel.StatVisibilityOption.Private;

            objhandle.ExecuteReadOnly<ObjectStatsComponentModel>(item => { visibility = item.GetStatVisibility(_name); });

            return visibility.ToString();
        }

        /// <summary>
        /// Records a per-target visibility level for this object's stats, keyed by the target's id;
        /// the text is parsed as in SetStatVisibility.
        /// </summary>
        public void SetRestrictedStatUpdateLevel(LuaGameObj _target, string _visibility)
        {
            var objhandle = GetObjectHandle();

            var visibilityOption =
                (ObjectStatsComponentModel.StatVisibilityOption) Enum.Parse(
                    typeof(ObjectStatsComponentModel.StatVisibilityOption), _visibility);

            ActiveScriptComponent.ExecuteComponentUpdate(objhandle,
                new UpdateRestrictedStatUpdateList(_target.Id, visibilityOption));
        }

        /// <summary>
        /// The second argument to GetUserVis is true when the target is this object itself. Global
        /// is returned when the stats component cannot be read.
        /// </summary>
        public string GetRestrictedStatUpdateLevel(LuaGameObj _target)
        {
            var objhandle = GetObjectHandle();

            var visibility = ObjectStatsComponentModel.StatVisibilityOption.Global;

            objhandle.ExecuteReadOnly<ObjectStatsComponentModel>(item =>
            {
                visibility = item.GetUserVis(_target.Id, _target.Id == Id);
            });

            return visibility.ToString();
        }

        #endregion


        #region Multi-Shard-Methods

        /// <summary>
        /// Only regions present in the server's ClusterRegions map are accepted. Objects without a
        /// user are logged and give false.
        /// </summary>
        public bool TransferRegionRequest(string _regionAddress, Vec3 _destinationLoc)
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "Attempted to call TransferRegionRequest on an object that has no attached user. Id: " + Id);
                return false;
            }

            if (!GameplayModule.ServerInstance.ClusterRegions.ContainsKey(_regionAddress))
            {
                return false;
            }

            user.EnqueueMessage(new TransferUserRequestMessage
            {
                RegionAddress = _regionAddress,
                DestinationLoc = _destinationLoc
            });

            return true;
        }

        /// <summary>
        /// Queues the final logout step on the attached user; false and a warning when there is
        /// none.
        /// </summary>
        public bool CompleteLogout()
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "Attempted to call CompleteLogout on an object that has no attached user. Id: " + Id);
                return false;
            }

            user.EnqueueMessage(new FinishUserLogoutMessage());

            return true;
        }

        /// <summary>
        /// Tells this player's client that picking up _gameObj failed. A missing user or an invalid
        /// object only logs a warning.
        /// </summary>
        public void SendPickupFailed(LuaGameObj _gameObj)
        {
            var user = GetObjectHandle().GetAttachedUser();
            if (user == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "Attempted to call SendPickupFailed on an object that has no attached user. Id: " + Id);
                return;
            }

            var pickupObj = GetObjectHandle(_gameObj);
            if (!pickupObj.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "Attempted to call SendPickupFailed on an invalid object. TargetId: " + _gameObj.Id);
                return;
            }

            user.EnqueueMessage(new SendPickupFailedMessage
            {
                PickupObject = pickupObj
            });
        }

        #endregion

        #region Tag

        /// <summary>
        /// Applies the tag through a synchronous update; the result is not returned.
        /// </summary>
        public void SetObjectTag(string _objectTag)
        {
            var objhandle = GetObjectHandle();
            ActiveScriptComponent.ExecuteComponentUpdate(objhandle, new SetTagRequest()
            {
                newTag = _objectTag
            });
        }

        /// <summary>
        /// Null when the base component cannot be read or no tag is set.
        /// </summary>
        public string GetObjectTag()
        {
            var objhandle = GetObjectHandle();

            string tag = null;

            objhandle.ExecuteReadOnly<BaseComponentModel>(model =>
            {
                tag = model.Tag;
            });

            return tag;
        }

        #endregion

        #region Object-Ownership-Methods

        /// <summary>
        /// SetObjectOwner can be passed a GameObject or Null. Null will remove the owner of an object completely,
        /// while passing a GameObject will both remove the object from its existing owners inventory, if applicable,
        /// then it will add it to the new owner's inventory
        /// </summary>
        public void SetObjectOwner(LuaGameObj _owner = null)
        {
            // Contained objects are refused with a warning before ownership changes. Otherwise the
            // old owner's user is told to drop the object, and then a new owner with an attached
            // user is told to add it. A nil owner resolves to a null handle, so only the removal
            // happens.
            var objHandle = GetObjectHandle();
            if (ObjectHelpers.IsInContainer(objHandle, false))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning,
                    "[GameObj:SetObjectOwner] Objects in containers can not be owned by someone else! Id: " + objHandle.ObjectId);
                return;
            }

            //Step 1. Remove existing ownership
            var existingOwner = objHandle.GetOwnedUser();
            // Removal is queued before the add, so the object is never listed under two owners
            // through this call.
            if (existingOwner != null)
            {
                existingOwner.EnqueueMessage(new RemoveOwnedObjectMessage
                {
                    TargetObject = objHandle
                });
            }

            //Step 2. Set new ownership
            var newOwnerObjHandle = GetObjectHandle(_owner);
            // An owner object without an attached user skips the add, which leaves the object
            // without an owner.
            if (newOwnerObjHandle != null)
            {
                var newOwner = newOwnerObjHandle.GetAttachedUser();
                if (newOwner != null)
                {
                    newOwner.EnqueueMessage(new AddOwnedObjectMessage
                    {
                        TargetObject = objHandle
                    });
                }
            }
        }

        /// <summary>
        /// GetObjectOwner either returns a User object instance believed to be the root "owner" of this object, 
        /// Or returns null if this object is owned by the world itself
        ///
        /// NOTE: Owner here is defined as the unfortunate way most users interact with containers and their security settings:
        /// A song is in the root of a backpack, which is in a loot bag, and that loot bag is in a player's backpack. GetObjectOwner
        /// would return that player's User object, as they are the "owner" of that song, 
        /// </summary>
        public LuaGameObj GetObjectOwner()
        {
            // Wraps the owning user's attached object; null when there is no owner or the owner
            // has no attached object.
            var owner = GetObjectHandle().GetOwnedUser();
            if (owner != null && owner.AttachedObject != null)
            {
                return new LuaGameObj(owner.AttachedObject.ObjectId);
            }

            return null;
        }

        /// <summary>
        /// Lists the objects held in the attached user's CharacterObjects as GameObj values; null
        /// when no user is attached.
        /// </summary>
        public LuaTableProxy GetOwnedObjects()
        {
            var owner = GetObjectHandle().GetAttachedUser();
            if (owner != null)
            {
                return owner.CharacterObjects.Select(item => new LuaGameObj(item.ObjectId)).ToList().ToLuaArray();
            }

            return null;
        }

        #endregion

        #region Mobile-Methods
        /// <summary>
        /// Sets whether or not a mobile should accept _most_ client movement request (which includes directional movement and pathing requests)
        /// Most common use case is for "Cinematic Mode" on player characters, however when combined
        /// with SW being authoritative on mob movement, this flag can also be used to keep scripted NPCs who need precision on their location from being accidentally 
        /// moved around by changing a client waypoint or just running into them. Would also be useful for "camping" NPCs who you know will be "waiting" when you go to
        /// spawn them again
        /// </summary>
        public void SetBlockClientMovement(bool isBlocked)
        {
            // Non-mobiles are ignored silently; mobiles get the flag through a queued message, not
            // a synchronous update.
            var objHandle = GetObjectHandle();
            if (!ObjectHelpers.IsMobile(objHandle))
            {
                return;
            }
            
            objHandle.EnqueueInstanceMessage(new MobileSetBlockClientMovementRequest
            {
                BlockClientMovement = isBlocked
            }, false);
        }
        #endregion

        #region Copy-Object-Methods

        /// <summary>
        /// Copies this object's component models and asks the object database to spawn a new object
        /// from them. When an event identifier is given, the reply goes to the active VM's own
        /// object.
        /// </summary>
        public void CopyObject(string _eventIdentifier = null, params object[] _extraEventArgs)
        {
            var components = GetObjectHandle().CopyObject();

            ObjectDatabase.Instance.EnqueueMessage(new SpawnCopiedObjectRequest
            {
                ComponentModels = components,
                ResponseObj = _eventIdentifier != null ? LuaVM.ActiveVM.ThisObjectHandle : null,
                EventIdentifier = _eventIdentifier,
                ExtraEventArgs = LuaVM.ToSerializableParams(_extraEventArgs)
            });
        }

        /// <summary>
        /// Copies the components and then edits the copies. A world position model gets
        /// _containerObj's id (0 for none) and _initialLoc. A mobile position model gets
        /// _initialLoc as its origin and loses its path, so the copy does not continue the
        /// original's movement.
        /// </summary>
        public void CopyObjectToPos(LuaGameObj _containerObj, Vec3 _initialLoc, string _eventIdentifier = null,
            params object[] _extraEventArgs)
        {
            var components = GetObjectHandle().CopyObject();

            // Only the copies are changed; the source object's models are untouched.
            foreach (var componentModel in components)
            {
                var worldPosModel = componentModel as WorldPositionComponentModel;
                if (worldPosModel != null)
                {
                    worldPosModel.ContainerId = _containerObj != null ? _containerObj.Id : 0;
                    worldPosModel.Position = _initialLoc;
                }
                else
                {
                    var mobilePosModel = componentModel as MobilePositionComponentModel;
                    if (mobilePosModel != null)
                    {
                        mobilePosModel.Origin = _initialLoc;
                        mobilePosModel.Path = null;
                    }
                }
            }

            ObjectDatabase.Instance.EnqueueMessage(new SpawnCopiedObjectRequest
            {
                ComponentModels = components,
                ResponseObj = _eventIdentifier != null ? LuaVM.ActiveVM.ThisObjectHandle : null,
                EventIdentifier = _eventIdentifier,
                ExtraEventArgs = LuaVM.ToSerializableParams(_extraEventArgs)
            });
        }

        #endregion

        #region Decay-Methods

        /// <summary>
        /// An object that already decays gets its delay updated by a queued message that carries
        /// _restartTimer. Otherwise a new decay component is added with an absolute time of UtcNow
        /// plus the delay in ticks, and _restartTimer is not used.
        /// </summary>
        public void ScheduleDecay(TimeSpan _delay, bool _restartTimer = true)
        {
            var objhandle = GetObjectHandle();

            if (objhandle.HasComponentModelCategory(ObjectComponentModel.Category.Decay))
            {
                objhandle.EnqueueInstanceMessage(new UpdateDecayDelayRequest
                {
                    DecayDelay = _delay,
                    RestartTimer = _restartTimer
                }, false);
            }
            else
            {
                // Stored as absolute ticks, so a 10-minute delay means ten minutes from this call.
                objhandle.AddComponent(new DecayComponentModel
                {
                    decayTime = (DateTime.UtcNow + _delay).Ticks
                }, true, true);
            }
        }

        /// <summary>
        /// Removes the decay component only if it exists; calling it on an object without one does
        /// nothing.
        /// </summary>
        public void RemoveDecay()
        {
            var objhandle = GetObjectHandle();

            if (objhandle.HasComponentModelCategory(ObjectComponentModel.Category.Decay))
            {
                objhandle.RemoveComponent(ObjectComponentModel.Category.Decay);
            }
        }

        /// <summary>
        /// True when a decay component is present, whatever its scheduled time.
        /// </summary>
        public bool DecayScheduled()
        {
            var objhandle = GetObjectHandle();

            if (objhandle.HasComponentModelCategory(ObjectComponentModel.Category.Decay))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region User-Network-Stuff

        /// <summary>
        /// "" for objects without an attached user.
        /// </summary>
        public string GetIPAddress()
        {
            var objHandle = GetObjectHandle();

            if (objHandle.GetAttachedUser() != null)
            {
                return objHandle.GetAttachedUser().IPAddress;
            }

            return "";
        }

        /// <summary>
        /// Only mobiles can be possessed. The user with _userId is told to attach to this object;
        /// an unknown user id does nothing.
        /// </summary>
        public void AttachUser(string _userId)
        {
            if (!ObjectHelpers.IsMobile(GetObjectHandle()))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "Attempted to possess non-mobile object");
                return;
            }

            var user = User.GetUserByUserId(_userId);
            if (user != null)
            {
                user.EnqueueMessage(new SetAttachedObjectMessage
                {
                    TargetObject = GetObjectHandle()
                });
            }
        }

        /// <summary>
        /// Writes one chat log line for a player object under the "chatLog" debug scope, with
        /// region, character name and id, user id, address, Unix timestamp, source and message.
        /// _chatLog is inserted without quotes, so it must already be a JSON value such as a quoted
        /// string.
        /// </summary>
        public void LogChat(string _chatSource, string _chatLog)
        {
            var objHandle = GetObjectHandle();
            var objUser = objHandle.GetAttachedUser();
            if (objUser != null)
            {
                var userid = objUser.UserId;
                var characterName = GetName();
                var ip = objUser.IPAddress;

                using (new DebugLogScope("chatLog"))
                {
                    // Doubled braces in the interpolated strings produce literal braces, giving a
                    // single object per line.
                    var toLog = $"{{\"region\":\"{GameplayModule.ServerInstance.Settings.RegionAddress}\"" +
                                $",\"character\":\"{characterName}\"" +
                                $",\"characterid\":{objHandle.ObjectId}" +
                                $",\"userid\":\"{userid}\"" +
                                $",\"ip\":\"{ip}\"" +
                                $",\"ts\":{DateTimeHelpers.ToUnixTime(DateTime.UtcNow)}" +
                                $",\"type\":\"{_chatSource}\"" +
                                $",\"message\":{_chatLog}}}";

                    ShardEngineDebug.DebugLog(TraceEventType.Information, toLog);
                }
            }
        }

        /// <summary>
        /// Sends this object to the client of _userObj's attached user; nothing happens without a
        /// user.
        /// </summary>
        public void ForceObjectUpdate(LuaGameObj _userObj)
        {
            var user = GetObjectHandle(_userObj).GetAttachedUser();
            if (user != null)
            {
                var objHandle = GetObjectHandle();
                user.EnqueueMessage(new ForceObjectUpdateMessage
                {
                    TargetObject = objHandle
                });
            }
        }

        #endregion

        /// <summary>
        /// Logs every registered event handler of the object's ScriptEngineComponent, with module,
        /// package, event type, identifier and call stack, followed by the total count.
        /// </summary>
        public void DumpHandlers()
        {
            var count = 0;
            // Reads the component straight from the object instance's thread component table
            // rather than through a component update or read call.
            var component = GetObjectHandle().objectInstance.threadComponents[typeof(ScriptEngineComponent)] as ScriptEngineComponent;

            ShardEngineDebug.DebugLog(TraceEventType.Information, "---- DUMPING HANDLERS ----");
            
            foreach (var handlerList in component.eventHandlers.Values)
            {
                foreach (var handler in handlerList.Values)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Information, handler.ModuleName + "," + handler.PackageName + "," + 
                                                                          handler.EventType.ToString()
                                                                          + "," + handler.EventIdentifier + "," + handler.CallStack);
                    count++;
                }
            }
            
            ShardEngineDebug.DebugLog(TraceEventType.Information, "---- END DUMP HANDLERS ---- (TOTAL: " + count + ")");
        }

        #region LuaHiddenMethods

        /// <summary>
        /// Turns a relative delay into an absolute start time on the simulation clock and queues a
        /// Timer event. A null identifier or a negative delay is logged and gives false.
        /// </summary>
        [LuaHide]
        private bool ScheduleTimerInternal(TimeSpan _delay, string _eventIdentifier, params object[] _eventData)
        {
            if (_eventIdentifier == null)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::ScheduleTimerInternal] Event Identifier cannot be null");

                return false;
            }

            // Rejected here because the conversion to an unsigned millisecond count below would
            // fail for a negative value.
            if (_delay.TotalMilliseconds < 0)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error,
                    "[GameObj::ScheduleTimerInternal] Timespan can not be negative");

                return false;
            }

            var objHandle = GetObjectHandle();

            // The trace line is only written when the server log level is All.
            if (GameplayModule.ServerInstance.Settings.LogLevel == SourceLevels.All)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose,
                    "[LuaTrace][GameObj][ScheduleTimerInternal] Object: " + objHandle.ObjectId + ", Timer: " + _delay +
                    ", EventId: " + _eventIdentifier);
            }

            // Convert.ToUInt64 rounds the milliseconds to a whole number. For example, a 2.5 s
            // delay at TimeMS 100000 gives StartTimeMS 102500.
            return objHandle.EnqueueInstanceMessage(new AddScheduledEventRequest
            {
                Event = new ScriptEngineScheduledEvent
                {
                    StartTimeMS = ShardsSimulationTime.TimeMS + Convert.ToUInt64(_delay.TotalMilliseconds),
                    HandlerArgs = LuaVM.ToSerializableParams(_eventData), EventType = LuaEventType.Timer,
                    EventIdentifier = _eventIdentifier
                }
            }, false);
        }

        /// <summary>
        /// Shared by MoveTo and PushTo. Only mobiles with a valid world position and a valid
        /// destination move; all other cases give false without a log. The move is queued with
        /// ForcePlayer set and the arrival event identifier attached.
        /// </summary>
        [LuaHide]
        private bool MoveToInternal(Vec3 _where, float _speedMod, bool _isPush, float _bodyOffset,
            string _arrivedEventIdentifier)
        {
            var curObjHandle = GetObjectHandle();
            if (!ObjectHelpers.IsMobile(curObjHandle))
            {
                return false;
            }

            var curPosition = ObjectHelpers.GetWorldPosition(curObjHandle);
            if (!curPosition.HasValue)
            {
                return false;
            }

            if (!_where.IsValid() || !curPosition.Value.IsValid())
            {
                return false;
            }

            return curObjHandle.EnqueueInstanceMessage(new MobileMoveMessage
            {
                MovementType = _isPush ? MobileMovementType.PushTo : MobileMovementType.MoveTo,
                ArrivedEventIdentifier = _arrivedEventIdentifier,
                StartPos = curPosition.Value,
                DestPos =  _where,
                ForcePlayer = true,
                MoveSpeedModifier = _speedMod
            }, false);
        }

        /// <summary>
        /// The active VM's own object is returned without a database lookup. Any other id goes
        /// through ObjectDatabase, and an unknown id gives ThreadSafeObjectHandle.Empty, so callers
        /// can test IsValid without a null check.
        /// </summary>
        [LuaHide]
        private ThreadSafeObjectHandle GetObjectHandle(ulong _otherObj)
        {
            // The ThisObjectHandle null check keeps this shortcut from failing when the active VM
            // has no object.
            if (ActiveVM.ThisObjectHandle != null && _otherObj == ActiveVM.ThisObjectHandle.ObjectId)
            {
                return ActiveVM.ThisObjectHandle;
            }

            ObjectDatabase.Instance.TryGetObjectById(_otherObj, out var result);
            if (result == null)
            {
                // Empty rather than null, so callers on this path can call members on the result
                // without a null check.
                return ThreadSafeObjectHandle.Empty;
            }

            return result;
        }

        /// <summary>
        /// A nil wrapper gives null rather than Empty; callers such as CanHold, IsContainedBy and
        /// SetObjectOwner check for that null.
        /// </summary>
        [LuaHide]
        private ThreadSafeObjectHandle GetObjectHandle(LuaGameObj _otherObj)
        {
            if (_otherObj == null)
            {
                return null;
            }

            return GetObjectHandle(_otherObj.Id);
        }

        /// <summary>
        /// Resolves this wrapper's own id; nearly every public method starts here.
        /// </summary>
        [LuaHide]
        private ThreadSafeObjectHandle GetObjectHandle()
        {
            return GetObjectHandle(Id);
        }

        #endregion
    }
}
