using System;
using System.Collections.Generic;
using UnityEngine;

namespace PhxhSDK.Timer
{
    /// <summary>Tasks run after a delay or every interval, on the frame loop (game time).</summary>
    public class TimerManager
    {
        class Task { public int id; public float interval, remain; public Action action; public bool loop; }
        readonly List<Task> _tasks = new List<Task>();
        int _nextId;

        TimerManager() { EngineLoop.OnFrame += () => Update(Time.deltaTime); }

        /// <summary>Runs the action every interval seconds (also at once when runNow); the id removes it.</summary>
        public int AddLoopTask(float interval, Action action, bool runNow)
        {
            if (runNow) action();
            _tasks.Add(new Task { id = ++_nextId, interval = interval, remain = interval, action = action, loop = true });
            return _nextId;
        }

        public void RemoveTask(int id) => _tasks.RemoveAll(t => t.id == id);

        void Update(float dt)
        {
            foreach (var task in _tasks.ToArray())
            {
                if ((task.remain -= dt) > 0) continue;
                if (task.loop) task.remain += task.interval;
                else _tasks.Remove(task);
                task.action();
            }
        }
    }
}
