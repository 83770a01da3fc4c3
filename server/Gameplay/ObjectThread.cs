/*
 * Spreads object instances across a fixed set of object threads, each with its own Lua VM, and
 * steps at most one due thread per call to ObjectThreadPool.Update. Initialize must run before the
 * other pool methods, because they all use the thread array. A new instance goes to the thread
 * with the fewest instances and waits in that thread's pending list until its next pass. That same
 * pass also drops instances that have finished shutting down. Pool-wide helpers total Lua memory,
 * garbage-collection step time and instance counts across all threads.
 */
using CoreUtil;
using System;
using System.Collections.Generic;

namespace Gameplay
{
    public static class ObjectThreadPool
    {
        /// <summary>
        /// Because it is ThreadStatic, each OS thread sees its own value. It points at the thread
        /// being updated, or at the thread whose Lua VM is initializing, and is otherwise null.
        /// </summary>
        [ThreadStatic] public static ObjectThread ActiveThread;

        private static ObjectThread[] objectThreads;
        private static int nextThread;

        public static void Initialize()
        {
            int threadCount = GameplayModule.ServerInstance.Settings.ObjectThreadCount;

            // A setting of 0 still yields one thread.
            if (threadCount == 0)
            {
                threadCount = 1;
            }

            objectThreads = new ObjectThread[threadCount];
            for(int i = 0; i < threadCount; ++i)
            {
                objectThreads[i] = new ObjectThread(i);
            }
        }

        public static void Shutdown()
        {
            foreach(ObjectThread instance in objectThreads)
            {
                instance.Shutdown();
            }
        }

        public static void AssignObjectThread(ObjectInstance _objectInstance)
        {
            int min = int.MaxValue;
            ObjectThread minThread = null;
            foreach (ObjectThread instance in objectThreads)
            {
                // The strict less-than means ties go to the earliest thread. Pending adds count
                // toward a thread's load.
                if(instance.TotalInstances < min)
                {
                    min = instance.TotalInstances;
                    minThread = instance;
                }
            }

            minThread.AssignObject(_objectInstance);
        }

        /// <summary>
        /// Updates at most one due thread per call, searching round-robin from nextThread. For
        /// example, with 3 threads and nextThread 1, it checks 1, 2 and then 0; if thread 2 is the
        /// first one due, it runs and nextThread becomes 0.
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < objectThreads.Length; ++i)
            {
                int curIndex = (i + nextThread) % objectThreads.Length;
                DateTime curTime = DateTime.UtcNow;

                if (curTime >= objectThreads[curIndex].NextUpdate)
                {
                    ActiveThread = objectThreads[curIndex];
                    ActiveThread.Update();
                    // The next deadline is measured from the time read before the update, so time
                    // spent updating counts toward the tick.
                    ActiveThread.NextUpdate = curTime + TimeSpan.FromMilliseconds(GameplayModule.ServerInstance.Settings.Performance.SimulationTickRateMS);
                    ActiveThread = null;

                    nextThread = (curIndex + 1) % objectThreads.Length;

                    break;
                }
            }
        }

        public static ulong GetLuaVMTotalMemory()
        {
            ulong memTotal = 0;
            for (int i = 0; i < objectThreads.Length; ++i)
            {
                memTotal += objectThreads[i].LuaVMInstance.GetLuaMemoryUse();
            }

            return memTotal;
        }

        public static float GetLuaGCStepTimeTotal()
        {
            float gcStepTotal = 0;
            for (int i = 0; i < objectThreads.Length; ++i)
            {
                gcStepTotal += objectThreads[i].LuaVMInstance.GetLuaStepTime();
            }

            return gcStepTotal;
        }

        public static ulong GetDynamicObjectCount()
        {
            ulong objCount = 0;
            for (int i = 0; i < objectThreads.Length; ++i)
            {
                objCount += (uint)objectThreads[i].TotalInstances;
            }

            return objCount;
        }

        /// <summary>
        /// Applies the command to every thread's VM. "memusage" and "collect" sum the values
        /// returned, "stop" and "restart" return 0, and an unknown command breaks on the first
        /// thread and also returns 0.
        /// </summary>
        public static ulong HandleLuaDebugCommand(string cmd)
        {
            ulong totalMem = 0;
            for (int i = 0; i < objectThreads.Length; ++i)
            {
                if (cmd == "memusage")
                {
                    totalMem += objectThreads[i].LuaVMInstance.GetVMMemoryUsage();
                }
                else if (cmd == "collect")
                {
                    totalMem += objectThreads[i].LuaVMInstance.GarbageCollect();
                }
                else if (cmd == "stop")
                {
                    objectThreads[i].LuaVMInstance.StopGarbageCollector();
                }
                else if (cmd == "restart")
                {
                    objectThreads[i].LuaVMInstance.RestartGarbageCollector();
                }
                else
                {
                    break;
                }
            }

            return totalMem;
        }
    }

    public class ObjectThread
    {
        public int TotalInstances
        {
            get
            {
                // Includes pending adds, so load balancing sees instances that have not started
                // running yet.
                return runningInstances.Count + pendingAdds.Count;
            }
        }
        public int RunningInstances
        {
            get
            {
                return runningInstances.Count;
            }
        }

        /// <summary>
        /// MinValue makes a new thread due on the first pool Update.
        /// </summary>
        public DateTime NextUpdate = DateTime.MinValue;
        public LuaVM LuaVMInstance { get { return luaVMInstance; } }
        public ThreadShutdownState ShutdownState = new ThreadShutdownState();
        int CurrentIndex;

        List<ObjectInstance> pendingAdds = new List<ObjectInstance>();
        List<ObjectInstance> runningInstances = new List<ObjectInstance>();

        LuaVM luaVMInstance;
        int threadIndex;
        public ObjectThread(int _threadIndex)
        {
            threadIndex = _threadIndex;
            luaVMInstance = new LuaVM("Object" + _threadIndex);
            // ActiveThread is set around Initialize so code run during VM setup can find this
            // thread, and it is cleared afterwards.
            ObjectThreadPool.ActiveThread = this;
            luaVMInstance.Initialize();
            ObjectThreadPool.ActiveThread = null;
            CurrentIndex = 0;
        }

        public void Shutdown()
        {
            luaVMInstance.Shutdown();
        }

        public void AssignObject(ObjectInstance _objectInstance)
        {
            pendingAdds.Add(_objectInstance);
            _objectInstance.AssignedThread = this;
        }

        public void Update()
        {
            using (new FrameTimeScope("AddRemoveInstances"))
            {

                // Pending instances join and finished ones leave only at the start of a pass, when
                // CurrentIndex is 0, and never partway through the list.
                if (CurrentIndex == 0)
                {
                    runningInstances.AddRange(pendingAdds);
                    pendingAdds.Clear();

                    // Walks backwards so RemoveAt does not shift entries that have not been
                    // checked yet. A removed instance loses its thread, so
                    // CreateInstanceForComponent can assign it a new one.
                    for (int i = runningInstances.Count - 1; i >= 0; --i)
                    {
                        if (runningInstances[i].ShutdownState.ShutdownComplete)
                        {
                            runningInstances[i].AssignedThread = null;
                            runningInstances.RemoveAt(i);
                        }
                    }
                }
            }

            using (new FrameTimeScope("Update"))
            {
                for (int i = CurrentIndex; i < runningInstances.Count; ++i)
                {
                    runningInstances[i].Update();
                }
            }

            using (new FrameTimeScope("LuaVM"))
            {
                // The VM steps once per thread update, after the instances have run.
                luaVMInstance.Update();
            }
        }
    }
}
