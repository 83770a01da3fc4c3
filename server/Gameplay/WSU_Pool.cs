/*
 * Recycles world state update objects so they are not allocated for every change. WSUPool keeps
 * one lock-guarded stack per update type, pre-filled when it is created. It hands out and takes
 * back instances by their exact runtime type, and Put clears an update's data before stacking it.
 * Types without a registered pool are created fresh on Get and not kept on Put.
 */
using System;
using System.Collections.Generic;

namespace Gameplay
{
    public class WorldStateUpdatePool
    {
        private Stack<WorldStateUpdate> availablePool = new Stack<WorldStateUpdate>();
        private Type updateType;
        int growSize;
        private Object lockObj = new Object();

        public WorldStateUpdatePool(Type _updateType, int _initialSize)
        {
            updateType = _updateType;
            // Each refill adds a tenth of the initial size; for example, an initial size of 1000
            // gives refills of 100.
            growSize = _initialSize / 10;

            for (int i = 0; i < _initialSize; ++i)
            {
                availablePool.Push(WorldStateUpdate.Create(_updateType));
            }
        }

        public WorldStateUpdate Get()
        {
            lock(lockObj)
            {
                // An empty stack is refilled with growSize new instances before popping.
                if (availablePool.Count == 0)
                {
                    for (int i = 0; i < growSize; ++i)
                    {
                        availablePool.Push(WorldStateUpdate.Create(updateType));
                    }
                }
                return availablePool.Pop();
            }
        }

        /// <summary>
        /// The caller must stop using the update after this, since a later Get can hand it out
        /// again.
        /// </summary>
        public void Put(WorldStateUpdate _poolUpdate)
        {
            lock (lockObj)
            {
                availablePool.Push(_poolUpdate);
            }
        }
    }

    public class WSUPool
    {
        public static WSUPool Instance;
        public static void CreateInstance(int objThreadCount)
        {
            // Only the first call creates the instance, so later calls do not change the pool
            // sizes.
            if (Instance == null) Instance = new WSUPool(objThreadCount);
        }

        public static void DestroyInstance()
        {
            if (Instance != null)
                Instance.pools.Clear();
            Instance = null;
        }

        Dictionary<Type, WorldStateUpdatePool> pools = new Dictionary<Type, WorldStateUpdatePool>();

        /// <summary>
        /// Initial sizes scale with the object thread count; for example, 4 threads pre-create 400
        /// of each remove type and 4000 add-component updates.
        /// </summary>
        public WSUPool(int objThreadCount)
        {
            RegisterUpdatePool(typeof(WSURemoveObject), 100 * objThreadCount);
            RegisterUpdatePool(typeof(WSURemoveComponent), 100 * objThreadCount);
            RegisterUpdatePool(typeof(WSUAddComponent), 1000 * objThreadCount);
        }

        public void RegisterUpdatePool(Type _poolKey, int _initialSize)
        {
            pools[_poolKey] = new WorldStateUpdatePool(_poolKey, _initialSize);
        }

        /// <summary>
        /// Looks up the pool by the requested type T; an unregistered type gets a new instance on
        /// every call.
        /// </summary>
        public T Get<T>() where T : WorldStateUpdate
        {
            Type poolKey = typeof(T);
            WorldStateUpdatePool pool = null;

            if (pools.ContainsKey(poolKey))
            {
                pool = pools[poolKey];
            }
            
            if (pool != null)
            {
                return (T)pool.Get();
            }

            return (T)WorldStateUpdate.Create(poolKey);
        }

        /// <summary>
        /// Looks up the pool by runtime type, so an instance of a subclass goes only to its own
        /// type's pool; an unregistered instance is neither cleared nor kept.
        /// </summary>
        public void Put(WorldStateUpdate _poolObj)
        {
            Type poolKey = _poolObj.GetType();
            WorldStateUpdatePool pool = null;

            if (pools.ContainsKey(poolKey))
            {
                pool = pools[poolKey];
            }

            if (pool != null)
            {
                _poolObj.ClearData();
                pool.Put(_poolObj);
            }
        }
    }
}
