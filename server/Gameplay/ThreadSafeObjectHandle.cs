/*
 * Ties an object id to two parts: an ObjectModel holding components, attached, owned and original
 * users and backup state, and an ObjectInstance that processes messages and runs shutdown. The
 * instance is created in the constructor, while the model is created later by CreateObjectModel.
 * Most queries return null, false or BackupType.NONE when the model is absent, and Destroy clears
 * both references. Component changes update the model first, then start or shut down instances for
 * component types marked with DynamicInstance. Equality and hashing use ObjectId alone, so handles
 * with the same id can share a dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using System.Collections.Concurrent;

namespace Gameplay
{
	public class ThreadSafeObjectHandle
	{
		/// <summary>
		/// Shared handle with id 0, so IsValid is false for it even though the constructor still
		/// gives it an ObjectInstance.
		/// </summary>
		public static ThreadSafeObjectHandle Empty = new ThreadSafeObjectHandle(0);
		public UInt64 ObjectId;
		private ObjectModel objectModel;
		/// <summary>
		/// Set in the constructor and nulled by Destroy; after that, the shutdown properties and
		/// EnqueueInstanceMessage fall back to their null-instance results.
		/// </summary>
		public ObjectInstance objectInstance; // public for now

		/// <summary>
		/// The assigned value is not read: any assignment requests shutdown, and after Destroy it
		/// does nothing.
		/// </summary>
		public bool ShouldShutdown
		{
			set { if (objectInstance != null) objectInstance.ShutdownState.ShouldShutdown = true; }
		}

		/// <summary>
		/// Reports true once Destroy has cleared the instance, so callers polling this stop
		/// waiting.
		/// </summary>
		public bool ShutdownComplete
		{
			get { return (objectInstance == null) ? true : objectInstance.ShutdownState.ShutdownComplete; }
		}

		public ObjectInstance Instance { get { return objectInstance; } }

		/// <summary>
		/// Only the instance exists after construction; IsValid stays false until CreateObjectModel
		/// supplies a model.
		/// </summary>
		public ThreadSafeObjectHandle(UInt64 _objectId)
		{
			this.ObjectId = _objectId;
			this.objectInstance = new ObjectInstance(this);
		}

		/// <summary>
		/// obj must be a ThreadSafeObjectHandle, since the cast throws for any other type and a
		/// null obj fails on dereference; two distinct handles with the same id compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.ObjectId == ((ThreadSafeObjectHandle)obj).ObjectId;
		}

		public override int GetHashCode()
		{
			return this.ObjectId.GetHashCode();
		}

		/// <summary>
		/// A model can be created only while none exists; Destroy nulls the model, so a destroyed
		/// handle would accept a new one.
		/// </summary>
		public void CreateObjectModel(User _attachedUser, UInt64 _characterObjectId, bool _isPersistent, ObjectModel.BackupType _backupType = ObjectModel.BackupType.NONE)
		{
			if (this.objectModel != null)
				throw new Exception("[ThreadSafeObjectHandle:AssignObjectRef] Reassigning object ref to thread safe wrapper");

			objectModel = new ObjectModel(this, _characterObjectId, _isPersistent, _backupType);
			objectModel.AttachedUser = _attachedUser;
		}

		/// <summary>
		/// Needs both a nonzero id and a model; for example Empty, a new handle before
		/// CreateObjectModel and a destroyed handle all return false.
		/// </summary>
		public bool IsValid()
		{
			if (ObjectId == 0)
				return false;

			return (objectModel != null);
		}

		public User GetAttachedUser()
		{
			return (this.objectModel == null ? null : this.objectModel.AttachedUser);
		}

		public void SetAttachedUser(User _userObj)
		{
			if (this.objectModel != null)
				this.objectModel.AttachedUser = _userObj;
		}

		public User GetOwnedUser()
		{
			return (this.objectModel == null ? null : this.objectModel.OwnedUser);
		}

		public void SetOwnedUser(User _ownedUser)
		{
            if (this.objectModel != null)
                this.objectModel.OwnedUser = _ownedUser;
		}

		public User GetOriginalOwner()
		{
			return (this.objectModel == null ? null : this.objectModel.OriginalUser);
		}

		public void SetOriginalUser(User _ownedUser)
		{
            if (this.objectModel != null)
                this.objectModel.OriginalUser = _ownedUser;
		}

		/// <summary>
		/// Delegates the decision to the model, optionally for one component, and reports NONE when
		/// there is no model.
		/// </summary>
		public ObjectModel.BackupType ShouldPersist(ObjectComponentModel _componentModel = null)
		{
			return (objectModel == null ? ObjectModel.BackupType.NONE : objectModel.ShouldPersist(_componentModel));
		}

		public ObjectModel.BackupType GetBackupType()
		{
			return (objectModel == null ? ObjectModel.BackupType.NONE : objectModel.CurBackupType);
		}

		/// <summary>
		/// Destroy
		/// 	Marks this object for destruction
		/// </summary>
		public void Destroy(bool waitForShutdown, bool immediateShutdown)
		{
            // Sets the shutdown request before the immediate-shutdown choice; when waiting, Update
            // is pumped on the calling thread with no iteration limit, so it returns only once
            // ShutdownComplete turns true.
            if (objectInstance != null)
            {
                objectInstance.ShutdownState.ShouldShutdown = true;
                objectInstance.ShutdownState.ForceImmediateShutdown = immediateShutdown;
                if (waitForShutdown)
                {
                    while (!objectInstance.ShutdownState.ShutdownComplete)
                    {
                        // ActiveThread is switched to the instance's assigned thread so code run
                        // inside Update sees that thread as active, then restored for the caller.
                        ObjectThread previousThread = ObjectThreadPool.ActiveThread;
                        ObjectThreadPool.ActiveThread = objectInstance.AssignedThread;
                        objectInstance.Update();
                        ObjectThreadPool.ActiveThread = previousThread;
                    }
                }
                // The instance is dropped before the model check, so a second Destroy skips this
                // block and throws below.
                objectInstance = null;
            }

            if (objectModel == null)
                throw new Exception("Attempted to release already released reference");

            objectModel = null;
		}

		/// <summary>
		/// Returns false only when the instance is gone; the direct path returns ProcessMessage's
		/// result, while the queued path always reports true.
		/// </summary>
		public bool EnqueueInstanceMessage(SubmoduleMessage _message, bool _forceAsync = false)
		{
            if (objectInstance == null) { return false; }
            
            if (!_forceAsync) { return objectInstance.ProcessMessage(_message); } 
            else { objectInstance.EnqueueMessage(_message, _forceAsync); return true; }
		}

		// Backup functions
		public void AddToBackup(ObjectModel.BackupType _backupType)
		{
			// Requires a model; there is no null check here.
			objectModel.AddToBackup(_backupType);
		}

		public void RemoveFromBackup()
		{
			// Returning early when already NONE means the model's RemoveFromBackup runs only for
			// objects that are in backup, and the type is reset before that call.
			if (objectModel.CurBackupType == ObjectModel.BackupType.NONE) { return; }

			objectModel.CurBackupType = ObjectModel.BackupType.NONE;
			objectModel.RemoveFromBackup();
		}

		// Components
		/// <summary>
		/// AddComponent
		/// 	Adds a component to the entity's component model
		///		Important! If _startComponentInstance is false, ComponentModel.PostModelStart will _not_ be called
		/// 	on this component's model.
		/// 	This function _will_ create a component instance of _newModel if it is Dynamic.
		/// </summary>
		public ThreadSafeComponentModelHandle AddComponent(ObjectComponentModel _newModel, bool _startComponentInstance = false, bool _addToBackup = false)
		{
			// The model is always added; an instance is created only when starting is requested
			// and the type has DynamicInstance, so a non-dynamic component gets none even with the
			// flag set.
			var newModelHandle = objectModel.AddComponentModel(_newModel, _addToBackup);

            if (_startComponentInstance)
            {
                var dynamicAttrib = (DynamicInstance)Attribute.GetCustomAttribute(newModelHandle.ComponentModelType, typeof(DynamicInstance));
                if (dynamicAttrib != null)
                {
                    objectInstance.CreateInstanceForComponent(this, newModelHandle, true);
                }
            }

			return newModelHandle;
		}

		/// <summary>
		/// Removes a component model from the entity
		/// </summary>
		public void RemoveComponent(ObjectComponentModel.Category _category)
		{
			// The model is removed first to learn its type; a dynamic type must have an entry in
			// ModelToInstanceType, since the indexer throws otherwise.
			Type removedModelType = objectModel.RemoveComponentModel(_category, true);
			var dynamicAttrib = (DynamicInstance)Attribute.GetCustomAttribute(removedModelType, typeof(DynamicInstance));
			if (dynamicAttrib != null)
			{
				objectInstance.ShutdownComponent(ObjectInstance.ModelToInstanceType[removedModelType]);
			}
		}

		/// <summary>
		/// DynamicReplaceComponent
		///     Replaces the component model at the same category index in this entity.  If the old category index component
		///     was running, it will be shutdown and the new component will be started.
		///     This function returns the new component model.
		/// </summary>
		public ThreadSafeComponentModelHandle DynamicReplaceComponent(ObjectComponentModel _newModel, ObjectModel.BackupType _backupType) { return DynamicReplaceComponent(_newModel, _backupType != ObjectModel.BackupType.NONE); }

		/// <summary>
		/// Order: shut down the running instance of the old model in the category, swap the model,
		/// start an instance for the new one if dynamic, then notify users. For example, if the old
		/// type is mapped and the new one is not dynamic, the old instance stops, none starts, and
		/// the broadcast is still sent.
		/// </summary>
		public ThreadSafeComponentModelHandle DynamicReplaceComponent(ObjectComponentModel _newModel, bool _commitToBackup)
		{
			var modelCategory = _newModel.ModelCategory;
			var existingComponentModelHndl = objectModel.GetComponentModelByCategory(modelCategory);
			if (existingComponentModelHndl != null)
			{
				var existingModelType = existingComponentModelHndl.ComponentModelType;
				// Unlike RemoveComponent, an old type without an instance mapping is skipped here
				// rather than throwing.
				if (ObjectInstance.ModelToInstanceType.ContainsKey(existingModelType))
				{
					objectInstance.ShutdownComponent(ObjectInstance.ModelToInstanceType[existingModelType]);
				}
			}

			var newComponentModelHndl = objectModel.ReplaceComponentModel(_newModel, _commitToBackup);
			var dynamicAttrib = (DynamicInstance)Attribute.GetCustomAttribute(newComponentModelHndl.ComponentModelType, typeof(DynamicInstance));
			if (dynamicAttrib != null)
			{
				objectInstance.CreateInstanceForComponent(this, newComponentModelHndl, true);
			}

			// Every replacement is broadcast to all users with the new component type, whether or
			// not an instance was started.
			User.BroadcastToAllUsers(new ObjectUpdateMessage()
			{
				UpdateType = ObjectUpdateTypeFlags.ComponentUpdate,
				ComponentType = newComponentModelHndl.ComponentModelType,
				ObjectRef = this
			});

			return newComponentModelHndl;
		}

		/// <summary>
		/// StartComponentInstances
		///     Creates instances for all dynamic components in this object that don't have instances attached yet.
		///     This function will also create Wait-type instances for all ObjectComponents that don't have
		///     instances attached to them.
		/// </summary>
		public void StartComponentInstances(bool fromBackup)
		{
			// Only component types marked DynamicInstance get an instance; fromBackup is passed
			// through unchanged.
			foreach (ThreadSafeComponentModelHandle modelHndl in objectModel.GetComponents())
			{
				DynamicInstance dynamicAttrib = (DynamicInstance)Attribute.GetCustomAttribute(modelHndl.ComponentModelType, typeof(DynamicInstance));
				if (dynamicAttrib != null)
				{
					objectInstance.CreateInstanceForComponent(this, modelHndl, fromBackup);
				}
			}
		}

		/// <summary>
        /// GetComponentModelByType
        /// This function returns the first component model of the specified type.
        /// This function returns null if there are no component models of that type on the object
        /// </summary>
        public ThreadSafeComponentModelHandle GetComponentModelHandleByType(Type _componentType)
        {
            // Null when there is no model or no component of that type.
            ThreadSafeComponentModelHandle handle = null;
            if (this.objectModel != null)
            {
                handle = objectModel.GetComponentModelByType(_componentType);
            }

            return handle;
        }

		public ThreadSafeComponentModelHandle GetComponentModelHandleByCategory(ObjectComponentModel.Category _modelCategory)
		{
			// Null when there is no model or nothing in that category.
			ThreadSafeComponentModelHandle handle = null;
			if (this.objectModel != null)
			{
				handle = this.objectModel.GetComponentModelByCategory(_modelCategory);
			}

			return handle;
		}

        public bool HasComponentModelType(Type _componentType)
        {
            bool hasComponent = false;
            if (this.objectModel != null)
            {
                hasComponent = objectModel.HasComponentModelType(_componentType);
            }

            return hasComponent;
        }

		public bool HasComponentModelCategory(ObjectComponentModel.Category _modelCategory)
		{
			bool hasComponent = false;
			if (this.objectModel != null)
			{
				hasComponent = this.objectModel.HasComponentModelCategory(_modelCategory);
			}

			return hasComponent;
		}

        public IEnumerable<Type> GetComponentTypes()
        {
            // Returns null rather than an empty sequence when there is no model, so callers must
            // check before enumerating.
            IEnumerable<Type> componentTypes = null;
            if (this.objectModel != null)
            {
                componentTypes = objectModel.GetComponentTypes();
            }

            return componentTypes;
        }

		/// <summary>
		/// Runs the functor on the model itself and returns whether it ran; exceptions from the
		/// functor propagate to the caller.
		/// </summary>
		public bool ExecuteReadOnly(Action<ObjectModel> functor)
		{
			bool success = false;
			if (this.objectModel != null)
			{
				functor(objectModel);
				success = true;
			}

			return success;
		}

		public bool ExecuteReadOnly(Type _componentType, Action<ObjectComponentModel> functor)
		{
			// False when there is no model or no component of that type; otherwise the handle's
			// own ExecuteReadOnly decides the result.
			bool success = false;
			ThreadSafeComponentModelHandle modelHandle = null;
			if (this.objectModel != null)
			{
				modelHandle = this.objectModel.GetComponentModelByType(_componentType);
			}

			if (modelHandle != null)
			{
				success = modelHandle.ExecuteReadOnly(functor);
			}

			return success;
		}

		public bool ExecuteReadOnly<T>(Action<T> functor) where T : ObjectComponentModel
		{
			bool success = false;
			ThreadSafeComponentModelHandle modelHandle = null;
			if (this.objectModel != null)
			{
				// The lookup uses typeof(T), so T selects both the component and the functor's
				// parameter type.
				modelHandle = this.objectModel.GetComponentModelByType(typeof(T));
			}

			if (modelHandle != null)
			{
				success = modelHandle.ExecuteReadOnly<T>(functor);
			}

			return success;
		}

		public ObjectComponentModel[] CopyObject()
		{
			// Requires a model; the copy comes from ObjectModel.CopyObject.
			return objectModel.CopyObject();
		}

		public List<ObjectComponentModel> GetPersistentComponentsOfModel()
		{
			// Null rather than an empty list when there is no model.
			if (this.objectModel == null)
				return null;

			return objectModel.GetPersistentComponentModels();
		}
	}
}
