/*
 * Static helpers that read and query server objects through ThreadSafeObjectHandle, mostly by
 * copying fields out of an ExecuteReadOnly callback into locals and returning them afterwards. The
 * create-string pair turns space-separated tokens into ObjectCreationParams and back, with both
 * sides using the same token order. Container queries build on one another: GetCapacity reads the
 * shared "Capacity" property, IsContainer, IsFull and CanHold use it, GetItemCount recurses
 * through GetObjectsInContainer, and the parent-chain walkers climb through GetContainer with a
 * limit of 100 steps. Position helpers resolve world positions for static and moving objects, and
 * the Lua helpers enqueue scheduled script events on target objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using CoreUtil;
using CoreUtil.ShardEngineMath;
using ShardsMessages;
using Gameplay.PublicLua;
using Gameplay.ObjectDatabaseSearch;

namespace Gameplay
{
	/// <summary>
	/// Helper functions that assist with interactions between 
	/// ServerObjects
	/// </summary>
	public static class ObjectHelpers
	{
		/// <summary>
		/// Returns the equivalent of Shards.CreateObject params
		/// </summary>
		/// <returns>The create string arguments.</returns>
		/// <param name="_createArgs">Array of the create string</param>
		public static 
			ObjectCreationParams ParseCreateStringArgs(bool isPermanent, string[] _createArgs)
		{
			// Any failure while parsing, such as a missing token or a badly formed number, is
			// caught below and rethrown as one Exception that lists the tokens.
			try
			{
				ObjectCreationParams objCreateParams;
				// Permanent strings start with ClientId and PermanentId, and dynamic strings start
				// with a template id. For example, permanent "5 12 1 2 3" gives ClientId 5,
				// PermanentId 12 and leaves "1 2 3".
				if (isPermanent)
				{
					objCreateParams = new PermanentObjectCreationParams
					{
						ClientId = UInt32.Parse(_createArgs[0]),
						PermanentId = UInt32.Parse(_createArgs[1])
					};

					// Dropping the leading id tokens means indices 0 to 9 below mean the same
					// thing for both kinds of string.
					_createArgs = _createArgs.Skip(2).ToArray();
				}
				else
				{
					objCreateParams = new DynamicObjectCreationParams
					{
						TemplateId = _createArgs[0]
					};

					_createArgs = _createArgs.Skip(1).ToArray();
				}

				// Transform groups are optional and positional, with three floats each for
				// position, rotation and scale. With 4 remaining tokens only Position is set and
				// the fourth token is ignored; with fewer than 3, Position stays unset.
				// float.Parse uses the current culture's number format.
				if (_createArgs.Length >= 3)
				{
					objCreateParams.Position = new Vec3(
						float.Parse(_createArgs[0]), 
						float.Parse(_createArgs[1]), 
						float.Parse(_createArgs[2]));
				}

				if (_createArgs.Length >= 6)
				{
					objCreateParams.Rotation = new Vec3(
						float.Parse(_createArgs[3]), 
						float.Parse(_createArgs[4]), 
						float.Parse(_createArgs[5]));
				}

				if (_createArgs.Length >= 9)
				{
					objCreateParams.Scale = new Vec3(
						float.Parse(_createArgs[6]), 
						float.Parse(_createArgs[7]), 
						float.Parse(_createArgs[8]));
				}

				// The custom asset bundle is the tenth token after the ids and is only read for
				// permanent objects.
				if (isPermanent && _createArgs.Length >= 10)
				{
					(objCreateParams as PermanentObjectCreationParams).CustomAssetBundle = _createArgs[9];
				}

				return objCreateParams;
			}
			catch (Exception)
			{
				// Joins the tokens still held in _createArgs with spaces for the error message.
				string argsString = "";

				foreach (string _str in _createArgs)
				{
					argsString += _str + " ";
				}

				throw new Exception("Failed to parse create arguments. String: " + argsString);
			}
		}

		/// <summary>
		/// Writes tokens in the order ParseCreateStringArgs reads them: ids or template, position,
		/// rotation, scale, then the optional bundle. Rotation and scale are always written, so the
		/// output always has nine transform tokens. ToString uses the current culture, like the
		/// parser.
		/// </summary>
		public static string BuildCreateString(ObjectCreationParams _createParams)
		{
			string createString = "";

			if (_createParams is PermanentObjectCreationParams)
			{
				createString += (_createParams as PermanentObjectCreationParams).ClientId.ToString() + " "
					+ (_createParams as PermanentObjectCreationParams).PermanentId.ToString() + " ";
			}
			else
			{
				createString += (_createParams as DynamicObjectCreationParams).TemplateId + " ";
			}

			if (_createParams.Position.HasValue)
			{
				createString += _createParams.Position.Value.X.ToString() + " "
					+ _createParams.Position.Value.Y.ToString() + " "
					+ _createParams.Position.Value.Z.ToString() + " ";
			}
			else
			{
				// Placeholder zeros keep rotation and scale at indices 3 to 8 when there is no
				// position.
				createString += "0 0 0 ";
			}

			createString += _createParams.Rotation.X.ToString() + " "
				+ _createParams.Rotation.Y.ToString() + " "
				+ _createParams.Rotation.Z.ToString() + " ";

			createString += _createParams.Scale.X.ToString() + " "
				+ _createParams.Scale.Y.ToString() + " "
				+ _createParams.Scale.Z.ToString();

			// The bundle is appended only when it is non-null, so the parser's length check of 10
			// finds it.
			if (_createParams is PermanentObjectCreationParams)
			{
				string customBundle = (_createParams as PermanentObjectCreationParams).CustomAssetBundle;

				if (customBundle != null)
				{
					createString += " " + customBundle;
				}
			}

			return createString;
		}

		/// <summary>
		/// Returns the capacity of a container, or 0 if the object is not a container
		/// </summary>
		/// <returns>The capacity.</returns>
		/// <param name="_containerObj">Container object.</param>
		public static int GetCapacity(ThreadSafeObjectHandle _containerObj)
		{
			// Lua numbers are stored as double, so the property is read as double and truncated.
			// For example, 12.7 becomes 12. A missing property or model gives default 0, so
			// non-containers report 0.
			if (_containerObj == null)
			{
				return 0;
			}

			return (int)GetSharedObjectProperty<double>(_containerObj, "Capacity");
		}

		public static bool IsContainer(ThreadSafeObjectHandle _containerObj)
		{
			if (_containerObj == null)
			{
				return false;
			}

			// An object counts as a container only when its capacity is positive.
			return (GetCapacity(_containerObj) > 0);
		}

		/// <summary>
		/// Determines whether the server game object is in container.
		/// </summary>
		/// <returns><c>true</c> if is in container the specified _obj; otherwise, <c>false</c>.</returns>
		/// <param name="_obj">Object.</param>
		public static bool IsInContainer(ThreadSafeObjectHandle _obj, bool _includeWorldContainers = false)
		{
			// True when the WorldPositionComponentModel has a nonzero ContainerId. An object whose
			// position model is of another type is not reported as contained here.
			bool hasContainer = false;

			_obj.ExecuteReadOnly<WorldPositionComponentModel>((WorldPositionComponentModel model) =>
				{
				    hasContainer = !(model == null || model.ContainerId == 0);
				});

			return hasContainer;
		}

		/// <summary>
		/// Determines whether this container is full
		/// </summary>
		/// <returns><c>true</c> if this instance is full the specified _containerObj; otherwise, <c>false</c>.</returns>
		/// <param name="_containerObj">Container object.</param>
		public static bool IsFull(ThreadSafeObjectHandle _containerObj)
		{
			// Non-containers report full so that nothing is placed into them. The count is
			// recursive: a capacity of 10 holding one bag with 3 items counts as 4 items.
			int maxCapacity = GetCapacity(_containerObj);

			if (maxCapacity <= 0)
			{
				// Not a container
				return true;
			}

			if (GetItemCount(_containerObj) >= maxCapacity)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Determines whether a container can hold the specified _gameObj
		/// </summary>
		/// <returns><c>true</c> if this instance can hold the specified _gameObj _containerObj; otherwise, <c>false</c>.</returns>
		/// <param name="_gameObj">Game object.</param>
		/// <param name="_containerObj">Container object.</param>
		public static bool CanHold(ThreadSafeObjectHandle _gameObj, ThreadSafeObjectHandle _containerObj)
		{
			// The object needs one slot for itself plus its own recursive contents.
			int maxCapacity = GetCapacity(_containerObj);

			if (maxCapacity <= 0)
			{
				// Not a container
				return false;
			}

			// Note that the item itself requires one space, plus any items inside it if it is a container
			int numSpacesRequired = GetItemCount(_gameObj) + 1;
			
			// Example: a pouch with capacity 5 holds 2 items, and the object is a bag with 2
			// items, so it needs 3 slots; 2 + 3 = 5 is not over 5, so the check passes and the
			// ancestors are checked next.
			if (GetItemCount(_containerObj) + numSpacesRequired > maxCapacity)
			{
				return false;
			}
			
			// Loop through all containers and make sure the object can fit in all of them
			while (true)
			{
				// The first pass repeats the check on the direct container, and later passes check
				// each ancestor in turn. An ancestor that is not a container, for example an
				// object that holds the container but has no Capacity, rejects the object.
				maxCapacity = GetCapacity(_containerObj);

				if (maxCapacity <= 0)
				{
					// Not a container
					return false;
				}

				if (GetItemCount(_containerObj) + numSpacesRequired > maxCapacity)
				{
					return false;
				}
				
				// Climbing stops once an object has no container or its container id is not found.
				_containerObj = GetContainer(_containerObj);

				if (_containerObj == null)
				{
					break;
				}
			}
			
			return true;
		}

		/// <summary>
		/// Recursively computes the item count in a container
		/// </summary>
		/// <returns>The item count.</returns>
		public static int GetItemCount(ThreadSafeObjectHandle _containerObj)
		{
			// Each child adds 1 plus its own recursive count. Example: a backpack with a sword and
			// a bag holding 2 gems gives 1 + (2 + 1) = 4. Non-containers stop the recursion by
			// returning 0.
			if (!IsContainer(_containerObj))
			{
				return 0;
			}
			
			int itemCount = 0;
			
			foreach (ThreadSafeObjectHandle _childObj in GetObjectsInContainer(_containerObj))
			{
				itemCount += GetItemCount(_childObj) + 1;
			}
			
			return itemCount;
		}

		/// <summary>
		/// Gets the position of _gameObj
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="_gameObj">Game object.</param>
		public static Vec3? GetWorldPosition(this ThreadSafeObjectHandle _gameObj)
		{
			// Extension method that returns null for a null handle, an object with no position
			// component, or an object stored in an inventory.
			if (_gameObj == null)
			{
				return null;
			}

			var positionHandle = _gameObj.GetComponentModelHandleByCategory(ObjectComponentModel.Category.Position);

			if (positionHandle == null)
			{
				// Position component doesn't exist.
				return null;
			}

			// The branch is chosen by the concrete type of the Position-category model.
			if (positionHandle.ComponentModelType == typeof(WorldPositionComponentModel))
			{
				Vec3? itemPos = null;
				ulong containerId = 0;

				positionHandle.ExecuteReadOnly<WorldPositionComponentModel>((WorldPositionComponentModel item) =>
				{
					itemPos = item.Position;
					containerId = item.ContainerId;
				}
				);

				if (containerId != 0)
				{
					// Objects in inventories are "without a position"
					return null;
				}
				else
				{
					return itemPos;
				}
			}
			else if (positionHandle.ComponentModelType == typeof(MobilePositionComponentModel))
			{
				// These defaults remain when the model cannot be read as a
				// MobilePositionComponentModel.
				Vec3 startPos = Vec3.Zero;
				PathElement[] path = null;
				ulong startTimeMS = 0;
				ulong containerId = 0;

				MobilePositionComponentModel mobilePosCM = positionHandle.AquireReadLock() as MobilePositionComponentModel;
				if (mobilePosCM != null)
				{
					startPos = mobilePosCM.Origin;
					path = mobilePosCM.Path;
					startTimeMS = mobilePosCM.StartTimeMS;
					containerId = mobilePosCM.ContainerId;
				}

				// CurPos computes the current point along the path from the start time and origin.
				Vec3 relativePosition = MobilePositionComponentModel.CurPos(startTimeMS, startPos, path);

				// A NaN X means no position could be computed. The code falls back to the origin,
				// or to the player spawn position if the origin is also NaN.
				if (float.IsNaN(relativePosition.X))
				{	
					if (!float.IsNaN(startPos.X))
					{
						// Fallback onto last explicit position as a "best guess" of what it might be
						return startPos;
					}
					else
					{
						// Fall back onto the player spawn position
						float spawnDirDummy;
						return ObjectDatabase.Instance.GetPlayerSpawnPosition(_gameObj, out spawnDirDummy);
					}
				}

				// A contained mobile's position is relative to its parent, so the parent's world
				// position is added recursively. Example: relative (1,0,2) with the parent at
				// (10,0,5) gives (11,0,7). If the parent is not found or has no position, the
				// relative value is returned as is.
				ThreadSafeObjectHandle parentObj; 
				if (containerId != 0
					&& ObjectDatabase.Instance.TryGetObjectById(containerId, out parentObj))
				{
					Vec3? parentPos = GetWorldPosition(parentObj);
					if (parentPos != null)
					{
						relativePosition += parentPos.Value;
					}
				}
				
				return relativePosition;
			}
			
			// Reached when the position model is neither of the two handled types.
			ShardEngineDebug.DebugLog(TraceEventType.Warning, "[ObjectHelpers::GetWorldPosition] Failed to find a BasePositionComponentModel on object id: " + _gameObj.ObjectId.ToString());

			return null;
		}

		/// <summary>
		/// Returns the last path node, or the origin when the path is null or empty. Returns
		/// Vec3.Zero when there is no mobile position model, because success is then false.
		/// </summary>
		public static Vec3 GetMobileDestination(ThreadSafeObjectHandle _gameObj)
		{
			PathElement[] path = null;
			Vec3 origin = Vec3.Zero;
			Vec3 destination = Vec3.Zero;
			bool success = _gameObj.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel item) =>
			{
				path = item.Path;
				origin = item.Origin;
			});

			if (success)
			{
				if (path != null && path.Length > 0)
				{
					// Get the final travel destination
					destination = path.Last().NodePos;
				}
				else
				{
					// Player is already at destination
					destination = origin;
				}
			}

			return destination;
		}

		/// <summary>
		/// Returns false for a non-null object whose mobile model cannot be read, since isMoving
		/// keeps its initial value.
		/// </summary>
		public static bool IsMoving(ThreadSafeObjectHandle _gameObj)
		{
			if (_gameObj == null)
			{
				throw new Exception("[ObjectHelpers::IsMoving] Invalid game object");
			}

			var isMoving = false;
			_gameObj.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel item) =>
				{
					isMoving = item.IsMoving;
				}
			);

			return isMoving;
		}

		/// <summary>
		/// Returns 0 when the mobile model cannot be read.
		/// </summary>
		public static float GetCurrentMoveSpeedModifier(ThreadSafeObjectHandle _gameObj)
		{
			if (_gameObj == null)
			{
				throw new Exception("[ObjectHelpers::GetCurrentMoveSpeed] Invalid game object");
			}
			
			float modifier = 0f;
			_gameObj.ExecuteReadOnly<MobilePositionComponentModel>((MobilePositionComponentModel item) =>
				{
					modifier = item.MoveSpeedModifier;
				});
			
			return modifier;
		}

		/// <summary>
		/// Gets the yaw of the object in degrees
		/// </summary>
		/// <returns>The facing.</returns>
		/// <param name="_gameObj">Game object.</param>
		public static float GetFacing(ThreadSafeObjectHandle _gameObj)
		{
			// Players use the look-at angle. Other objects use the path-based angle from
			// GetFacingAngle, with their stored FacingAngle as its third argument. Objects without
			// a mobile model use the Y rotation of their base position model.
			if (_gameObj == null)
			{
				throw new Exception("[ObjectHelpers::GetFacing] Invalid game object");
			}
			
			float facingAngle = 0f;
			
			if (IsPlayer(_gameObj))
			{
				// Special Player handling
				
				_gameObj.ExecuteReadOnly<PlayerLookAtComponentModel>((PlayerLookAtComponentModel item) =>
					{
						facingAngle = item.LookAt;
					});
			}
			else
			{
				// Non-player handling
				
				Vec3 startPos = Vec3.Zero;
				PathElement[] path = null;

				bool gotMobilePosCM = _gameObj.ExecuteReadOnly<MobilePositionComponentModel>(
					(MobilePositionComponentModel item) =>
					{
						startPos = item.Origin;
						path = item.Path;
						facingAngle = item.FacingAngle;
					});

				if (gotMobilePosCM)
				{
					facingAngle = MobilePositionComponentModel.GetFacingAngle(startPos, path, facingAngle);
				}
				else
				{
					_gameObj.ExecuteReadOnly<BasePositionComponentModel>((BasePositionComponentModel item) =>
					{
						facingAngle = item.Rotation.Y;
					});
				}
			}

			return facingAngle;
		}

		/// <summary>
		/// Returns null when the base component model cannot be read.
		/// </summary>
		public static string GetCreationTemplate(ThreadSafeObjectHandle _gameObj)
		{
			string templateId = null;
			_gameObj.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel item) =>
			{
				templateId = item.TemplateId;
			});

			return templateId;
		}

		/// <summary>
		/// Returns an empty string when the base model cannot be read; a null handle throws
		/// instead.
		/// </summary>
		public static string GetName(this ThreadSafeObjectHandle _handle)
		{
			if (_handle == null)
			{
				throw new Exception("[ObjectHelpers::GetName] Invalid game object");
			}
			
			string name = "";
			
			_handle.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel item) =>
				{
					name = item.Name;
				}
			);
			
			return name;
		}

		/// <summary>
		/// Returns true if the object can be seen by another player
		/// </summary>
		public static bool CanBeSeen(ThreadSafeObjectHandle _targetObj, ThreadSafeObjectHandle _otherHandle = null)
		{
			// Uncloaked objects are always visible. A cloaked target is passed to the Lua function
			// ShouldSeeCloakedObject with the viewer first and the target second, but only when a
			// viewer and an active VM exist. Without them, or when the call returns null, cloaked
			// means not seen.
			bool cloaked = false;
			_targetObj.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) =>
			{
				cloaked = model.IsCloaked;
			}
			);
			
			LuaVM vm = LuaVM.ActiveVM;
			if (cloaked && _otherHandle != null && vm != null)
			{
				object[] retVals = vm.LuaCallFunc("ShouldSeeCloakedObject", new object[] { new LuaGameObj(_otherHandle.ObjectId),
					new LuaGameObj(_targetObj.ObjectId) });
				if (retVals != null)
					return (bool) retVals[0];
			}

			return (!cloaked);
		}
		
		/// <summary>
		/// Queries the value of a shared object property
		/// </summary>
		/// <returns>The shared object property.</returns>
		/// <param name="_gameObj">Game object.</param>
		/// <param name="_propName">Property name.</param>
		/// <typeparam name="T">The type of the property.</typeparam>
		public static T GetSharedObjectProperty<T>(ThreadSafeObjectHandle _gameObj, string _propName)
		{
			// Values are stored as LuaTableItem and unboxed through UntypedValue, so T must match
			// the stored type exactly; this is why numbers are read as double. Returns default(T)
			// when the model or key is missing.
			bool hasProperty = false;
			object property = null;
			
			bool success = _gameObj.ExecuteReadOnly<SharedObjectPropertiesModel>(
				(SharedObjectPropertiesModel model) =>
				{
					if (model.ObjectProperties.ContainsKey(_propName))
					{
						hasProperty = true;
						property = model.ObjectProperties[_propName];
					}
				});
			
			if(success)
			{
				if (hasProperty)
				{
					return (T)((LuaTableItem) property).UntypedValue;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Determines whether the object has a shared object property
		/// </summary>
		/// <returns><c>true</c> if the property exists; otherwise, <c>false</c>.</returns>
		/// <param name="_gameObj">Game object.</param>
		/// <param name="_propName">Property name.</param>
		/// <typeparam name="T">The type of the property.</typeparam>
		public static bool HasSharedObjectProperty<T>(ThreadSafeObjectHandle _gameObj, string _propName)
		{
			// Checks only whether the key is present and does not look at the value or its type.
			bool hasProperty = false;

			bool success = _gameObj.ExecuteReadOnly<SharedObjectPropertiesModel>(
				(SharedObjectPropertiesModel model) =>
				{
					if (model.ObjectProperties.ContainsKey(_propName))
					{
						hasProperty = true;
					}
				});

			return (success && hasProperty != false);
		}

		/// <summary>
		/// Sends the lua event to handle.
		/// </summary>
		/// <param name="_targetObject">Target object.</param>
		/// <param name="_eventType">Event type.</param>
		/// <param name="_eventIdentifier">Event identifier.</param>
		/// <param name="_luaArgs">Lua arguments.</param>
		public static void SendLuaEventToHandle(ThreadSafeObjectHandle _targetObject,
		                                               LuaEventType _eventType, 
		                                               string _eventIdentifier, LuaArgs _luaArgs, bool _forceAsync = false)
		{
			// Wraps the event in an AddScheduledEventRequest and enqueues it on the target's
			// instance message queue. _forceAsync is passed both inside the request and to the
			// enqueue call.
			_targetObject.EnqueueInstanceMessage(new AddScheduledEventRequest
			                                     {
				ForceAsync = _forceAsync,
				Event = new ScriptEngineScheduledEvent()
				{
					EventType = _eventType,
					EventIdentifier = _eventIdentifier,
					HandlerArgs = _luaArgs
				}
			}, _forceAsync);
		}

		/// <summary>
		/// Sends the lua event to object id.
		/// </summary>
		/// <param name="_objectId">Object identifier.</param>
		/// <param name="_eventType">Event type.</param>
		/// <param name="_eventIdentifier">Event identifier.</param>
		/// <param name="_luaArgs">Lua arguments.</param>
		public static void SendLuaEventToObjectId(ulong _objectId,
		                                          LuaEventType _eventType, 
		                                          string _eventIdentifier, LuaArgs _luaArgs, bool _forceAsync = false)
		{
			// An unknown id leaves targetHandle null, so the event is silently not sent.
			ThreadSafeObjectHandle targetHandle;
			ObjectDatabase.Instance.TryGetObjectById(_objectId, out targetHandle);
			
			if (targetHandle != null)
			{
				SendLuaEventToHandle(targetHandle, _eventType, _eventIdentifier, _luaArgs, _forceAsync);
			}
		}

		/// <summary>
		/// Zero means not contained, which is also the result for a null handle or a missing base
		/// position model.
		/// </summary>
		public static ulong GetContainerId(this ThreadSafeObjectHandle _object)
		{
			ulong retVal = 0;

			if (_object != null)
			{
				_object.ExecuteReadOnly<BasePositionComponentModel>((BasePositionComponentModel model) => 
				{
					retVal = model.ContainerId;
				});
			}

			return retVal;
		}

		/// <summary>
		/// Returns null when the object is not contained or the container id is not in the
		/// database.
		/// </summary>
		public static ThreadSafeObjectHandle GetContainer(this ThreadSafeObjectHandle _object)
		{
			ThreadSafeObjectHandle returnContainer = null;

			ulong containerId = ObjectHelpers.GetContainerId(_object);

			if (containerId != 0)
			{
				ObjectDatabase.Instance.TryGetObjectById(containerId, out returnContainer);
			}
			
			return returnContainer;
		}

		/// <summary>
		/// This is a lazy iterator, so the id lookup runs when enumeration starts. An unknown id
		/// yields nothing because the handle overload ignores null.
		/// </summary>
		public static IEnumerable<ThreadSafeObjectHandle> GetObjectsInContainer(ulong _objectId)
		{
			ThreadSafeObjectHandle targetHandle = null;
			ObjectDatabase.Instance.TryGetObjectById(_objectId, out targetHandle);

			foreach (ThreadSafeObjectHandle _childObj in ObjectHelpers.GetObjectsInContainer(targetHandle))
			{
				yield return _childObj;
			}
		}

		/// <summary>
		/// The contents are copied with ToArray inside the read callback, so the yields run outside
		/// it. Handles that are no longer valid are skipped.
		/// </summary>
		public static IEnumerable<ThreadSafeObjectHandle> GetObjectsInContainer(this ThreadSafeObjectHandle _containerHandle)
		{
			if (_containerHandle != null && _containerHandle.IsValid())
			{
				ThreadSafeObjectHandle[] containedObjects = null;
				_containerHandle.ExecuteReadOnly<ContainerComponentModel>((ContainerComponentModel model) => 
				{
					containedObjects = model.ContainedObjects.ToArray();
				});

				if (containedObjects != null)
				{
					foreach (ThreadSafeObjectHandle _childObj in containedObjects.Where(obj => obj.IsValid()))
					{
						yield return _childObj;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first child whose EquipSlot property matches and whose world position model
		/// marks it as equipped.
		/// </summary>
		private static ThreadSafeObjectHandle GetEquippedObject_Internal(ThreadSafeObjectHandle _targetHandle, string _equipSlot)
		{
			foreach (ThreadSafeObjectHandle obj in GetObjectsInContainer(_targetHandle))
			{
				if (ObjectHelpers.GetSharedObjectProperty<string>(obj, "EquipSlot") == _equipSlot)
				{
					bool isEquipped = false;
					obj.ExecuteReadOnly<WorldPositionComponentModel>((WorldPositionComponentModel model) => 
					{
						isEquipped = model.IsEquipped;
					});

					if (isEquipped)
					{
						return obj;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Searches the slot's dedicated equipment container when one exists, and otherwise
		/// searches the target's own contents.
		/// </summary>
		public static ThreadSafeObjectHandle GetEquippedObject(ThreadSafeObjectHandle _targetHandle, string _equipSlot)
		{
			return GetEquippedObject_Internal(GetEquipmentContainer(_targetHandle, _equipSlot), _equipSlot);
		}

		public static bool IsEquipmentContainer(ThreadSafeObjectHandle _targetHandle)
		{
			return HasSharedObjectProperty<string>(_targetHandle, "EquipmentContainer"); 
		}

		/// <summary>
		/// Returns the first child whose "EquipmentContainer" property equals the slot, or the
		/// target itself when none does. Missing properties read as null, so a null slot matches
		/// the first child without the property.
		/// </summary>
		public static ThreadSafeObjectHandle GetEquipmentContainer(ThreadSafeObjectHandle _targetHandle, string _equipSlot)
		{
			foreach (ThreadSafeObjectHandle obj in GetObjectsInContainer(_targetHandle))
			{
				string equipSlot = GetSharedObjectProperty<string>(obj, "EquipmentContainer");
				if (equipSlot == _equipSlot)
				{
					return obj;
				}
			}

			return _targetHandle;
		}

		public static string GetEquipSlot(ThreadSafeObjectHandle _targetHandle)
		{
			return GetSharedObjectProperty<string>(_targetHandle, "EquipSlot");
		}

		/// <summary>
		/// Walks up at most 100 parents. It returns true only when the limit runs out, meaning the
		/// chain is deeper than 100 or loops. Reaching a root, whether or not it is a container,
		/// returns false.
		/// </summary>
		public static bool CheckInfiniteRecursion(this ThreadSafeObjectHandle _object)
		{
			ThreadSafeObjectHandle nextContainer = GetContainer(_object);

			// We'll assume no one will want to go past 100 containers deep
			int loopLimiter = 100;
			while (nextContainer != null && loopLimiter > 0)
			{
				ThreadSafeObjectHandle parent = GetContainer(nextContainer);
				if (parent == null)
				{
					if (IsContainer(nextContainer))
					{
						//terminal container
						return false;
					}
				}
				nextContainer = parent;
				loopLimiter--;
			}

			if (loopLimiter == 0)
			{
				ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectHelpers::GetTopmostContainer] Infinite recursion for object " + _object.ObjectId.ToString());
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the root of the chain only if that root is a container, and otherwise null.
		/// Example: an item in a bag in a chest with Capacity 20 and no parent returns the chest.
		/// </summary>
		public static ThreadSafeObjectHandle GetTopmostContainer(ThreadSafeObjectHandle _object)
		{
			ThreadSafeObjectHandle nextContainer = GetContainer(_object);
			
			// We'll assume no one will want to go past 100 containers deep
			int loopLimiter = 100;
			while (nextContainer != null && loopLimiter > 0)
			{
				ThreadSafeObjectHandle parent = GetContainer(nextContainer);
				if (parent == null)
				{
					if (IsContainer(nextContainer))
					{
						return nextContainer;
					}
				}
				nextContainer = parent;
				loopLimiter--;
			}
		
			if (loopLimiter == 0)
			{
				ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectHelpers::GetTopmostContainer] Infinite recursion for object " + _object.ObjectId.ToString());
			}

			return null;
		}

		/// <summary>
		/// Calls _functor on the direct container, then on each parent above it. When the top
		/// ancestor is not a container, _functor is called once with null before the walk ends, so
		/// callers must accept null.
		/// </summary>
		public static void ForEachParentContainer(ThreadSafeObjectHandle _object, Action<ThreadSafeObjectHandle> _functor)
		{
			ThreadSafeObjectHandle nextContainer = GetContainer(_object);
			if (nextContainer != null)
			{
				_functor(nextContainer);
			}

			// We'll assume no one will want to go past 100 containers deep
			int loopLimiter = 100;
			while (nextContainer != null && loopLimiter > 0)
			{
				ThreadSafeObjectHandle parent = GetContainer(nextContainer);
				if (parent == null)
				{
					if (IsContainer(nextContainer))
					{
						return;
					}
				}
				_functor(parent);
				nextContainer = parent;
				loopLimiter--;
			}

			if (loopLimiter == 0)
			{
				ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectHelpers::ForEachParentContainer] Infinite recursion for object " + _object.ObjectId.ToString());
			}
		}

		/// <summary>
		/// Compares each ancestor with == and keeps walking after a match; found just stays true.
		/// </summary>
		public static bool IsInContainerRecursive(ThreadSafeObjectHandle _obj, ThreadSafeObjectHandle _contObj)
		{
			bool found = false;

			ForEachParentContainer(_obj, delegate(ThreadSafeObjectHandle _cont) {
				if (!found && _contObj == _cont)
				{
					found = true;
				}
			});

			return found;
		}

		/// <summary>
		/// Decided only by whether the object has a Mobile-category component.
		/// </summary>
		public static bool IsMobile(ThreadSafeObjectHandle _object)
		{
			if (_object == null)
			{
				return false;
			}

			return _object.HasComponentModelCategory(ObjectComponentModel.Category.Mobile);
		}

		/// <summary>
		/// True for a mobile object that currently has a world position model with a nonzero
		/// container id.
		/// </summary>
		public static bool IsStoredMobile(ThreadSafeObjectHandle _object)
		{
		    if (_object.HasComponentModelCategory(ObjectComponentModel.Category.Mobile) &&
		        _object.HasComponentModelType(typeof (WorldPositionComponentModel)))
		    {
		        bool isStoredMobile = false;

		        _object.ExecuteReadOnly<WorldPositionComponentModel>(
		            item => { isStoredMobile = item.ContainerId != 0; });

		        return isStoredMobile;
		    }

		    return false;
		}

		/// <summary>
		/// An object is a player exactly when a user is attached to it.
		/// </summary>
		public static bool IsPlayer(ThreadSafeObjectHandle _object)
		{
			if (_object == null)
			{
				return false;
			}
			
			return (_object.GetAttachedUser() != null);
		}

		/// <summary>
		/// Returns false for a null handle or when the world position model cannot be read.
		/// </summary>
		public static bool IsEquipped(this ThreadSafeObjectHandle _object)
		{
			if (_object == null)
			{
				return false;
			}
			
			bool isEquipped = false;
			
			_object.ExecuteReadOnly<WorldPositionComponentModel>(delegate(WorldPositionComponentModel model) {
				isEquipped = model.IsEquipped;
			});
			
			return isEquipped;
		}

		/// <summary>
		/// Returns null when the variable or the variable model is missing.
		/// </summary>
		public static LuaTableItem GetObjVar(this ThreadSafeObjectHandle _object, string _objVarName)
		{
			LuaTableItem objVarValue = null;
			
			_object.ExecuteReadOnly<ObjectVariableComponentModel>(
				(ObjectVariableComponentModel item) =>
			{
				item.ObjectVariables.TryGetValue(_objVarName, out objVarValue);
			});
			
			return objVarValue;
		}

		public static Vec3 GetSpawnPosition()
		{
			// Uses the first object created from the spawn template. Returns Vec3.Zero when there
			// is none or when its position resolves to null.
			var resultObjs = ObjectDatabase.Instance.Search(new TemplateSearcher(ObjectDatabase.c_SPAWN_POSITION_TEMPLATE_ID));
            if (resultObjs.Any())
            {
                var position = GetWorldPosition(resultObjs.First());
                if (position.HasValue)
                    return position.Value;
            }
            return Vec3.Zero;
		}
	}
}
