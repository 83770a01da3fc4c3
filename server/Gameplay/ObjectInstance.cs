/*
 * Wraps component models in handles and runs the live, per-object side of a game object.
 * ThreadSafeComponentModelHandle holds one model until Destroy, after which its Execute calls
 * return false. ObjectInstance owns the object's runtime components: CreateInstanceForComponent
 * builds one from a model handle and places the instance on an object thread the first time.
 * Update, called from that thread, drains queued messages and then runs threaded components on
 * their own schedules. Update requests run against a target object and may be broadcast to all
 * users. Removing the last threaded component flags shutdown, which the next Update completes.
 */
using CoreUtil;
using ProtoBuf;
using Shards;
using System;
using System.Collections.Generic;

namespace Gameplay
{
    public class ThreadSafeComponentModelHandle
    {
        /// <summary>
        /// Type and category are copied at construction and never cleared, so callers can still
        /// read them after Destroy, as RemoveComponentModel does.
        /// </summary>
        public Type                             ComponentModelType;
        public ObjectComponentModel.Category    ComponentModelCategory;
        ObjectComponentModel componentModel;

        public ThreadSafeComponentModelHandle(ObjectComponentModel _componentModel)
        {
            componentModel              = _componentModel;
            ComponentModelType          = componentModel.GetType();
            ComponentModelCategory      = _componentModel.ModelCategory;
        }

        /// <summary>
        /// Releases the model, and a second call throws. After this, IsValid, IsPersistent and
        /// every Execute method return false.
        /// </summary>
        public void Destroy()
        {
            if (componentModel == null)
            {
                throw new Exception("Attempted to release already released reference");
            }
            componentModel              = null;
        }

        public bool IsValid()
        {
            return componentModel != null;
        }

        public bool IsPersistent()
        {
            bool success = false;

            if (componentModel != null)
            {
                success = componentModel.IsPersistent;
            }

            return success;
        }

        /// <summary>
        /// The model is converted with `as T`, so if it is not a T the functor receives null
        /// instead of an exception being thrown here. Returns false without calling the functor
        /// once the handle is destroyed.
        /// </summary>
        public bool ExecuteReadOnly<T>(Action<T> functor) where T : ObjectComponentModel
        {
            bool success = false;

            if (componentModel != null)
            {
                functor(componentModel as T);
                success = true;
            }

            return success;
        } 
        
        public bool ExecuteReadOnly(Action<ObjectComponentModel> functor)
        {
            bool success = false;

            if (componentModel != null)
            {
                functor(componentModel);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Runs the delegate on the held model and passes the caller's response by ref, so the
        /// delegate can fill it in. A false result means the handle was destroyed and the delegate
        /// never ran.
        /// </summary>
        public bool ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel.ComponentUpdateDelegate _functor, ref ComponentUpdateResponse _response)
        {
            bool success = false;

            if (componentModel != null)
            {
                _functor(_objectHandle, componentModel, ref _response);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Returns the wrapped model directly, or null after Destroy. No lock object is taken in
        /// this class, and ReleaseReadLock has an empty body.
        /// </summary>
        public ObjectComponentModel AquireReadLock()
        {
            return componentModel;
        }

        public void ReleaseReadLock()
        {

        }

        /// <summary>
        /// protobuf-net's DeepClone serializes and then deserializes the model, so the result
        /// shares no references with it and keeps only serialized members.
        /// </summary>
        public ObjectComponentModel DeepCopy()
        {
            return Serializer.DeepClone(componentModel);
        }

        public ObjectComponentModel AquireWriteLock()
        {
            return componentModel;
        }
    }

    public class ObjectInstance : SubmoduleMessageListener
    {
        private ThreadSafeObjectHandle                                          objectHandle;
        public override bool                                                    AllowSyncMessages           { get { return true; } }
        private ObjectThread                                                    assignedThread;
        public ObjectThread                                                     AssignedThread              { get { return assignedThread;  } set { assignedThread = value; } }
        /// <summary>
        /// NextUpdate is the forced-update deadline. Once UtcNow reaches it, the next Update runs
        /// every threaded component regardless of each component's own schedule.
        /// </summary>
        public DateTime                                                         NextUpdate                  { get; set; }
        /// <summary>
        /// DateTime.MaxValue here marks an instance that has never run Update, and
        /// ShutdownComponent checks for it.
        /// </summary>
        public DateTime                                                         LastUpdate                  { get; set; }
        public TimeSpan                                                         UpdateFrequency             { get { return updateFreq; } }
        public ThreadShutdownState                                              ShutdownState               = new ThreadShutdownState();

        private TimeSpan                                                        updateFreq                  = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Maps each model type that has a runtime component to that component's type.
        /// CreateInstanceForComponent makes the same three choices through its own type tests.
        /// </summary>
        public static readonly Dictionary<Type, Type>                           ModelToInstanceType         = new Dictionary<Type, Type>()
        {
            {typeof(MobilePositionComponentModel),      typeof(MobilePositionComponent) },
            {typeof(ScriptEngineModel),                 typeof(ScriptEngineComponent) },
            {typeof(DecayComponentModel),               typeof(DecayComponent) }
        };
        /// <summary>
        /// Threaded components are kept twice: in this dictionary, keyed by runtime type for lookup
        /// and removal, and in a list that Update walks by index.
        /// </summary>
        public Dictionary<Type, ThreadedObjectComponent>                        threadComponents            = new Dictionary<Type, ThreadedObjectComponent>();
        private List<ThreadedObjectComponent>                                   threadComponentsList        = new List<ThreadedObjectComponent>();
        /// <summary>
        /// Components that are not ThreadedObjectComponent are stored only here, and this class
        /// never updates them.
        /// </summary>
        private Dictionary<Type, ObjectComponent>                               eventComponents             = new Dictionary<Type, ObjectComponent>();

        public ObjectInstance(ThreadSafeObjectHandle _objectHandle)
        {
            objectHandle                                = _objectHandle;
            // Every incoming ComponentModelUpdateRequest message is routed to
            // HandleComponentModelUpdateRequest.
            RegisterHandler(typeof(ComponentModelUpdateRequest), HandleComponentModelUpdateRequest);

            // NextUpdate starts at the current time, so the first Update forces every component to
            // run.
            NextUpdate                                  = DateTime.UtcNow;
            LastUpdate                                  = DateTime.MaxValue;
        }

        public void Update()
        {
            using (new FrameTimeScope("InnerUpdate"))
            {
                // The first Update replaces the sentinel, which turns on the automatic shutdown in
                // ShutdownComponent.
                if (LastUpdate == DateTime.MaxValue)
                {
                    LastUpdate = DateTime.UtcNow;
                }
                // When an immediate shutdown is forced, messages and components are skipped, but
                // the shutdown check below still runs.
                if (ShutdownState.ForceImmediateShutdown == false)
                {
                    ProcessMessages();

                    // Each component runs at its UpdateFrequency; ForceUpdate (NextUpdate reached)
                    // runs them all now.
                    DateTime now = DateTime.UtcNow;
                    bool forced = now >= NextUpdate;
                    // After a forced pass, the deadline moves to MaxValue. From then on, only
                    // components whose own time has come run, until ForceUpdate sets the deadline
                    // again.
                    NextUpdate = DateTime.MaxValue;
                    for (int i = 0; i < threadComponentsList.Count; ++i)
                    {
                        ThreadedObjectComponent component = threadComponentsList[i];
                        if (!forced && now < component.NextUpdate)
                            continue;
                        TimeSpan frequency = component.UpdateFrequency;
                        // A frequency of TimeSpan.MaxValue means the component is never
                        // rescheduled. Adding that value to now would overflow DateTime and throw,
                        // so MaxValue is stored instead. For example, a frequency of 250 ms at
                        // time T gives T + 250 ms.
                        component.NextUpdate = frequency == TimeSpan.MaxValue ? DateTime.MaxValue : now + frequency;
                        component.Update();
                    }
                }
                if (ShutdownState.ShouldShutdown)
                {
                    ShutdownInstance();
                }
            }
        }

        public void CreateInstanceForComponent(ThreadSafeObjectHandle _objectHandle, ThreadSafeComponentModelHandle _componentModelHandle, bool _fromBackup = false)
        {
            // The handle's instance gets a thread only while it has none. Its ShutdownState is
            // reset before it is queued on the thread with the fewest instances.
            if (_objectHandle.Instance.AssignedThread == null)
            {
                ShutdownState.Reset();
                ObjectThreadPool.AssignObjectThread(_objectHandle.Instance);
            }

            ObjectComponent component = null;

            if (_componentModelHandle.ComponentModelType == typeof(MobilePositionComponentModel))
            {
                component = new MobilePositionComponent(_objectHandle, _componentModelHandle, this);
            }
            else if (_componentModelHandle.ComponentModelType == typeof(ScriptEngineModel))
            {
                component = new ScriptEngineComponent(_objectHandle, _componentModelHandle, this, _fromBackup);
            }
            else if (_componentModelHandle.ComponentModelType == typeof(DecayComponentModel))
            {
                component = new DecayComponent(_objectHandle, _componentModelHandle, this);
            }
            else
            {
                // Any other model type throws, and no component is added.
                throw new Exception("[ThreadSafeObjectHandle::AddComponent] Unhandled dynamic instance type");
            }

            AddComponent(component);
        }

        public void ShutdownComponent(Type _componentType)
        {
            if (threadComponents.ContainsKey(_componentType) == false)
            {
                throw new Exception("[ObjectInstance::ShutdownComponent] Object thread does not contain component of type " + _componentType.ToString());
            }

            ThreadedObjectComponent componentToShutdown = threadComponents[_componentType];

            // The component's Shutdown runs before it is removed from both collections.
            threadComponents[_componentType].Shutdown();
            threadComponents.Remove(_componentType);
            threadComponentsList.Remove(componentToShutdown);

            // Once Update has run at least once, removing the last threaded component sets
            // ShouldShutdown, and the next Update calls ShutdownInstance. If no Update has run
            // yet, emptying the set leaves the instance running.
            if (LastUpdate != DateTime.MaxValue)
            {
                if (threadComponents.Count == 0)
                {
                    ShutdownState.ShouldShutdown = true;
                }
            }
        }

        public bool ExecuteComponentUpdate(ThreadSafeObjectHandle _targetObject, ComponentModelUpdateRequest _request)
        {
            // When the target is this object, null is passed, and the overload below maps it back
            // to objectHandle.
            if (objectHandle.ObjectId == _targetObject.ObjectId)
            {
                return ExecuteComponentUpdate(_request, null);
            }
            return ExecuteComponentUpdate(_request, _targetObject);
        }

        public bool ExecuteComponentUpdate(ComponentModelUpdateRequest _request, ThreadSafeObjectHandle _targetObject = null)
        {
            using (new FrameTimeScope("ComponentUpdate"))
            {

                if (_targetObject == null)
                {
                    _targetObject = objectHandle;
                }

                // The broadcast happens only when DoRequest returns true and the request allows
                // broadcasting. The message carries the component type and the target object. If
                // DoRequest returns false, this method returns false.
                if (_request.DoRequest(_targetObject))
                {
                    if (_request.BroadcastToUsers)
                    {
                        User.BroadcastToAllUsers(new ObjectUpdateMessage
                        {
                            UpdateType = ObjectUpdateTypeFlags.ComponentUpdate,
                            ComponentType = _request.ComponentType,
                            ObjectRef = _targetObject,
                        });
                    }

                    return true;
                }
            }

            return false;
        }

        public void ForceUpdate()
        {
            NextUpdate = DateTime.UtcNow;
        }

        void HandleComponentModelUpdateRequest(SubmoduleMessage _message)
        {
            ComponentModelUpdateRequest request = _message as ComponentModelUpdateRequest;

            // Requests that arrive as messages always target this instance's own object.
            ExecuteComponentUpdate(objectHandle, request);
        }

        /// <summary>
        /// Components are keyed by runtime type, so each concrete type can appear at most once. A
        /// duplicate throws before the list is touched. The dictionary and the list are locked one
        /// after the other, never together.
        /// </summary>
        void DoComponentAdd<T>(T _component, Dictionary<Type, T> _dict, List<T> _list)
        {
            Type componentType = _component.GetType();

            lock (_dict)
            {
                if (_dict.ContainsKey(componentType))
                {
                    throw new Exception("[ObjectInstance::AddComponent] Object thread already contains component of type " + componentType.ToString());
                }
                _dict[componentType] = _component;
            }

            if (_list != null)
            {
                lock (_list)
                {
                    _list.Add(_component);
                }
            }
        }

        void AddComponent(ObjectComponent _component)
        {
            ThreadedObjectComponent tc = _component as ThreadedObjectComponent;

            if (tc == null)
            {
                DoComponentAdd(_component, eventComponents, null);
            }
            else
            {
                // ForceUpdate makes the next Update run every threaded component at once,
                // including the new one.
                DoComponentAdd(tc, threadComponents, threadComponentsList);
                ForceUpdate();
            }
        }

        /// <summary>
        /// Calls Shutdown on each remaining threaded component without removing it, then sets
        /// ShutdownComplete. ObjectThread.Update checks that flag to drop the instance on a later
        /// pass.
        /// </summary>
        void ShutdownInstance()
        {
            foreach (KeyValuePair<Type, ThreadedObjectComponent> kvp in threadComponents)
            {
                kvp.Value.Shutdown();
            }

            ShutdownState.ShutdownComplete = true;
        }
    }
}
