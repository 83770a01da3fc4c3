/*
 * Holds a game object's component models, one per category, and keeps the world-state backup in
 * step with them. Models are stored in ThreadSafeComponentModelHandle wrappers and looked up
 * either by category or by type through ObjectComponentModel.ModelCategories. Adding, removing and
 * replacing a model can each queue a pooled world-state update on WorldStateManager. AddToBackup
 * and RemoveFromBackup do the same for the whole object and recurse into contained objects that
 * should persist. ShouldPersist chooses no backup, world backup or character backup from the
 * persistence flags and the users on the topmost container.
 */
using System.Collections.Generic;
using ShardsXML;
using ShardsMessages.RegionToClient;
using System.Linq;
using ProtoBuf;

namespace Gameplay
{
    public class ObjectModel
    {
        public enum BackupType
        {
            NONE,
            WORLD,
            CHARACTER
        }
        /// <summary>
        /// Holds the last backup type chosen; both ShouldPersist and AddToBackup overwrite it.
        /// </summary>
        public BackupType       CurBackupType;

        public User             AttachedUser;
        public User             OriginalUser;
        public User             OwnedUser;

        protected ThreadSafeObjectHandle        objectHandle;
        protected ulong                         objectId;
        public ulong                            ObjectId { get {return objectId; } }
        protected ulong persistedVersion   = 0;

        /// <summary>
        /// Holds one handle per category; AddComponentModel refuses a second model in the same
        /// category.
        /// </summary>
        protected Dictionary<ObjectComponentModel.Category, ThreadSafeComponentModelHandle>  componentModels              = new Dictionary<ObjectComponentModel.Category, ThreadSafeComponentModelHandle>();
        protected bool isPersistent        = true;

        public ObjectModel(ThreadSafeObjectHandle _handle, ulong _characterObjectId, bool _isPersistent, BackupType _backupType)
        {
            objectId            = _handle.ObjectId;
            isPersistent        = _isPersistent;
            objectHandle        = _handle;
            CurBackupType       = _backupType;
        }

        #region Persistence
        /// <summary>
        /// Also stores its result in CurBackupType. A null model leaves only the object's own flag
        /// to decide. For example, a persistent object whose topmost container has an attached or
        /// owned user yields CHARACTER; with neither user it yields WORLD.
        /// </summary>
        public BackupType ShouldPersist(ObjectComponentModel _componentModel)
        {
            if (isPersistent == false || (_componentModel != null && _componentModel.IsPersistent == false))
            {
                CurBackupType = BackupType.NONE;
            }
            else
            {
                ThreadSafeObjectHandle containerHandle = ObjectHelpers.GetTopmostContainer(objectHandle);
                // An object that is not inside anything is treated as its own topmost container.
                if(containerHandle == null)
                {
                    containerHandle = objectHandle;
                }

                CurBackupType = (containerHandle.GetAttachedUser() != null || containerHandle.GetOwnedUser() != null) ? BackupType.CHARACTER : BackupType.WORLD;
            }

            return CurBackupType;
        }
        #endregion

        #region ObjectModelncoordinator
        public ThreadSafeComponentModelHandle GetComponentModelByType(System.Type _componentType)
        {
            ThreadSafeComponentModelHandle modelHandle = null;
            // ModelCategories maps the type to its category. For an unregistered type, the
            // dictionary indexer throws KeyNotFoundException.
            componentModels.TryGetValue(ObjectComponentModel.ModelCategories[_componentType], out modelHandle);

            if (modelHandle != null)
            {
                // Matches only the stored type or its direct base type. A model of type B deriving
                // from A is found by asking for A, but not by asking for a class above A.
                if (modelHandle.ComponentModelType == _componentType || modelHandle.ComponentModelType.BaseType == _componentType)
                {
                    return modelHandle;
                }
            }

            return null;
        }

        public ThreadSafeComponentModelHandle GetComponentModelByCategory(ObjectComponentModel.Category _modelCategory)
        {
            ThreadSafeComponentModelHandle modelHandle = null;
            if (componentModels.ContainsKey(_modelCategory))
            {
                modelHandle = componentModels[_modelCategory];
            }

            if (modelHandle != null)
            {
                // Handles are stored under their own model's category, so this check only matters
                // if a handle were ever stored under a different key.
                if (modelHandle.ComponentModelCategory != _modelCategory)
                {
                    return null;
                }
                return modelHandle;
            }

            return null;
        }

        /// <summary>
        /// These methods return lazy LINQ views over the live dictionary. Changing the dictionary
        /// while a caller is enumerating one of them throws InvalidOperationException.
        /// </summary>
        public IEnumerable<System.Type> GetComponentTypes()
        {
            return componentModels.Values.Select(model => model.ComponentModelType);
        }

        public IEnumerable<ObjectComponentModel.Category> GetComponentCategories()
        {
            return componentModels.Values.Select(model => model.ComponentModelCategory);
        }

        public IEnumerable<ThreadSafeComponentModelHandle> GetComponents()
        {
            return componentModels.Values.Select(model => model);
        }

        /// <summary>
        /// The list holds the live model objects returned by AquireReadLock, not copies. CopyObject
        /// is the method that returns copies.
        /// </summary>
        public List<ObjectComponentModel> GetPersistentComponentModels()
        {
            List<ObjectComponentModel> persistentModels = new List<ObjectComponentModel>(componentModels.Values.Count);

            foreach (ThreadSafeComponentModelHandle handle in componentModels.Values)
            {
                if (handle.IsPersistent())
                {
                    persistentModels.Add(handle.AquireReadLock());
                    handle.ReleaseReadLock();
                }
            }

            return persistentModels;
        }

        public bool HasComponentModelType(System.Type _componentType)
        {
            ThreadSafeComponentModelHandle modelHandle = null;
            componentModels.TryGetValue(ObjectComponentModel.ModelCategories[_componentType], out modelHandle);

            return (modelHandle != null) && (modelHandle.ComponentModelType == _componentType || modelHandle.ComponentModelType.BaseType == _componentType);
        }

        public bool HasComponentModelCategory(ObjectComponentModel.Category _modelCategory)
        {
            return componentModels.ContainsKey(_modelCategory);
        }

        public ThreadSafeComponentModelHandle AddComponentModel(ObjectComponentModel _componentModel, bool _addToBackup = false)
        {
            // Throws before anything changes, so the existing model stays in place.
            if (componentModels.ContainsKey(_componentModel.ModelCategory))
            {
                throw new System.Exception("[ObjectModel::AddComponentModel] Object already has component model for category ObjectId: " + objectId.ToString() + ", Category: " + _componentModel.ModelCategory.ToString());
            }

            ThreadSafeComponentModelHandle newComponentHandle = new ThreadSafeComponentModelHandle(_componentModel);
            componentModels.Add(_componentModel.ModelCategory, newComponentHandle);

            // WSUPool supplies the update object, which is filled with the object id, category and
            // model and then queued on WorldStateManager. Nothing is queued when the flag is
            // false.
            if (_addToBackup)
            {
                WSUAddComponent componentUpdate = WSUPool.Instance.Get<WSUAddComponent>();
                componentUpdate.ObjectId = objectId;
                componentUpdate.ComponentCategory = _componentModel.ModelCategory;
                componentUpdate.Assign(_componentModel);

                // Queue our update
                WorldStateManager.Instance.EnqueueUpdate(componentUpdate);
            }

            return newComponentHandle;
        }

        public System.Type RemoveComponentModel(ObjectComponentModel.Category _componentCategory, bool _commitToBackup)
        {
            ThreadSafeComponentModelHandle component;
            if (componentModels.TryGetValue(_componentCategory, out component) == false)
            {
                throw new System.Exception("[ObjectModel::RemoveComponentModel] Object does not contain specified component category ObjectId: " + objectId.ToString() + ", Category: " + _componentCategory.ToString());
            }

            // The type is read before Destroy, and the category below is read from the handle
            // after it; both fields survive Destroy.
            System.Type removedComponent = component.ComponentModelType;

            // The handle is destroyed so that anyone still holding it gets false from its Execute
            // methods.
            component.Destroy();
            componentModels.Remove(_componentCategory);

            if (_commitToBackup)
            {
                WorldStateUpdate removeUpdate = WSUPool.Instance.Get<WSURemoveComponent>();
                removeUpdate.ObjectId = ObjectId;
                removeUpdate.ComponentCategory = component.ComponentModelCategory;

                // Queue our update
                WorldStateManager.Instance.EnqueueUpdate(removeUpdate);
            }

            return removedComponent;
        }

        /// <summary>
        /// The category must already exist, or this throws. The old handle is destroyed and a new
        /// one stored, so holders of the old handle see IsValid return false. If a backup is
        /// requested, it receives an add update for the new model.
        /// </summary>
        public ThreadSafeComponentModelHandle ReplaceComponentModel(ObjectComponentModel _newModel, bool _commitToBackup = false)
        {
            ThreadSafeComponentModelHandle component;
            if (componentModels.TryGetValue(_newModel.ModelCategory, out component) == false)
            {
                throw new System.Exception("[ObjectModel::ReplaceComponentModel] Object does not contain specified component category ObjectId: " + objectId.ToString() + ", Category: " + _newModel.ModelCategory.ToString());
            }

            component.Destroy();

            ThreadSafeComponentModelHandle newComponentHandle = new ThreadSafeComponentModelHandle(_newModel);
            componentModels[_newModel.ModelCategory] = newComponentHandle;

            if (_commitToBackup)
            {
                WSUAddComponent componentUpdate = WSUPool.Instance.Get<WSUAddComponent>();
                componentUpdate.ObjectId = objectId;
                componentUpdate.ComponentCategory = _newModel.ModelCategory;
                componentUpdate.Assign(_newModel);

                // Queue our update
                WorldStateManager.Instance.EnqueueUpdate(componentUpdate);
            }

            return newComponentHandle;
        }

        /// <summary>
        /// A component is left out of the list if its handle is destroyed or its
        /// BuildComponentEntity returns null.
        /// </summary>
        public virtual List<ComponentEntity> GetAllClientEntities(bool isLocalPlayer)
        {
            List<ComponentEntity> entities = new List<ComponentEntity>();

            foreach (ThreadSafeComponentModelHandle handle in GetComponents())
            {
                ComponentEntity componentEntity = null;
                handle.ExecuteReadOnly<ObjectComponentModel>((comp) =>
                {
                    componentEntity = comp.BuildComponentEntity(objectHandle, isLocalPlayer, true);
                });

                if (componentEntity != null)
                    entities.Add(componentEntity);
            }

            return entities;
        }
        #endregion

        #region Backup Operations
        /// <summary>
        /// Queues one add update per persistent component. It then repeats the process for each
        /// valid contained object whose ShouldPersist is not NONE, passing down this object's
        /// backup type.
        /// </summary>
        public void AddToBackup(BackupType _backupType)
        {
            CurBackupType = _backupType;
            List<ObjectComponentModel> componentModels = GetPersistentComponentModels();
            for (int i = 0; i < componentModels.Count; ++i)
            {
                WSUAddComponent componentUpdate = WSUPool.Instance.Get<WSUAddComponent>();
                componentUpdate.ObjectId = ObjectId;
                componentUpdate.ComponentCategory = componentModels[i].ModelCategory;
                componentUpdate.Assign(componentModels[i]);

                WorldStateManager.Instance.EnqueueUpdate(componentUpdate);
            }

            if (objectHandle != null && objectHandle.HasComponentModelCategory(ObjectComponentModel.Category.Container))
            {
                ThreadSafeObjectHandle[] containedObjects = null;
                // The contents are copied to an array inside the read-only callback, so the loop
                // below does not enumerate the container's own collection.
                objectHandle.ExecuteReadOnly<ContainerComponentModel>((model) => { containedObjects = model.ContainedObjects.ToArray(); });

                if (containedObjects != null)
                {
                    IEnumerable<ThreadSafeObjectHandle> parents = containedObjects.Where((obj) => obj.IsValid() && obj.ShouldPersist() != ObjectModel.BackupType.NONE);
                    foreach (ThreadSafeObjectHandle parent in parents)
                    {
                        parent.AddToBackup(_backupType);
                    }
                }
            }
        }

        /// <summary>
        /// Queues a single remove for the whole object rather than one per component. It then
        /// recurses into contained objects using the same filter as AddToBackup.
        /// </summary>
        public void RemoveFromBackup()
        {
            WorldStateUpdate removeUpdate = WSUPool.Instance.Get<WSURemoveObject>();
            removeUpdate.ObjectId = ObjectId;

            // Queue our update
            WorldStateManager.Instance.EnqueueUpdate(removeUpdate);

            if (objectHandle != null && objectHandle.HasComponentModelCategory(ObjectComponentModel.Category.Container))
            {
                ThreadSafeObjectHandle[] containedObjects = null;
                objectHandle.ExecuteReadOnly<ContainerComponentModel>((model) => { containedObjects = model.ContainedObjects.ToArray(); });

                if (containedObjects != null)
                {
                    IEnumerable<ThreadSafeObjectHandle> parents = containedObjects.Where((obj) => obj.IsValid() && obj.ShouldPersist() != ObjectModel.BackupType.NONE);
                    foreach (ThreadSafeObjectHandle parent in parents)
                    {
                        parent.RemoveFromBackup();
                    }
                }
            }
        }
        #endregion

        #region Thread Updating
        /// <summary>
        /// Calls AquireReadLock on every handle and discards the results. ReleaseObjectReadLock is
        /// the matching pass.
        /// </summary>
        public void AcquireObjectReadLock()
        {
            foreach (ThreadSafeComponentModelHandle handle in GetComponents())
            {
                handle.AquireReadLock();
            }
        }

        public void ReleaseObjectReadLock()
        {
            foreach (ThreadSafeComponentModelHandle handle in GetComponents())
            {
                handle.ReleaseReadLock();
            }
        }

        public ObjectComponentModel[] CopyObject()
        {
            // Only persistent components are cloned, each through DeepCopy, which gives models
            // detached from the live ones.
            return GetComponents().Where(item => item.IsPersistent()).Select(item => item.DeepCopy()).ToArray();
        }
        #endregion
    }
}
