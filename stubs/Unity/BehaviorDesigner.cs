// Stand-in for the BehaviorDesigner package: a behaviour-tree runner. A tree is a text file, one
// task a line, children indented under their parent by two spaces: "TypeName field=value ..."
// (a Vector2Int as "x,y").
// Composites: Sequence, Selector, Parallel, Inverter, Repeater; "abort=Self|LowerPriority|Both"
// on a composite re-evaluates its conditional children (bare or under decorators) while a later
// task runs. A shared-variable field binds to the tree's variable of its name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }
    public enum AbortType { None, Self, LowerPriority, Both }

    [AttributeUsage(AttributeTargets.Class)] public sealed class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class TaskDescriptionAttribute : Attribute { public TaskDescriptionAttribute(string description) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class TaskIconAttribute : Attribute { public TaskIconAttribute(string path) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RequiredFieldAttribute : Attribute { }

    public abstract class Task
    {
        public Behavior Owner { get; internal set; }
        public GameObject gameObject => Owner != null ? Owner.gameObject : null;
        public Transform transform => Owner != null ? Owner.transform : null;
        internal TaskStatus status = TaskStatus.Inactive;
        internal List<Task> children = new List<Task>();

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }
        public virtual void OnPause(bool paused) { }
        public virtual void OnReset() { }
        public virtual void OnBehaviorComplete() { }

        // One tick: OnStart on entry (not while Running), then the task's step, OnEnd when it finishes.
        internal TaskStatus Tick()
        {
            if (status != TaskStatus.Running) OnStart();
            status = Step();
            if (status != TaskStatus.Running) OnEnd();
            return status;
        }

        internal virtual TaskStatus Step() => OnUpdate();

        internal virtual void Abort()
        {
            if (status != TaskStatus.Running) return;
            foreach (var c in children) c.Abort();
            status = TaskStatus.Inactive;
            OnEnd();
        }

        internal IEnumerable<Task> All() => new[] { this }.Concat(children.SelectMany(c => c.All()));
    }

    public abstract class Action : Task { }
    public abstract class Conditional : Task { }

    public abstract class Composite : Task
    {
        public AbortType abortType;
        internal int current;
        internal readonly Dictionary<Task, TaskStatus> seen = new Dictionary<Task, TaskStatus>();
        public override void OnStart() { current = 0; seen.Clear(); }
        internal bool AbortsSelf => abortType == AbortType.Self || abortType == AbortType.Both;
        internal bool AbortsLower => abortType == AbortType.LowerPriority || abortType == AbortType.Both;

        // Re-runs the conditionals before 'upTo' that this composite has seen; the index of the
        // first one whose result changed (its new result in 'now'), or -1.
        internal int ConditionsChanged(int upTo, out TaskStatus now)
        {
            now = TaskStatus.Inactive;
            for (int i = 0; i < Math.Min(upTo, children.Count); i++)
                if (IsCondition(children[i]) && seen.TryGetValue(children[i], out var was) && (now = children[i].Tick()) != was) return i;
            return -1;
        }

        // A conditional, or a decorator (a one-child task that is no composite) over one.
        static bool IsCondition(Task t) => t is Conditional || !(t is Composite) && t.children.Count == 1 && IsCondition(t.children[0]);

        // An abort resumes at the conditional that changed, with the result it just gave, so a
        // conditional runs once per tick (one that takes in a hit does not lose it to a rerun).
        int _resumeAt = -1;
        TaskStatus _resumeStatus;

        internal void ResumeAt(int index, TaskStatus result)
        {
            status = TaskStatus.Running;
            current = index;
            _resumeAt = index;
            _resumeStatus = result;
        }

        internal TaskStatus Run(TaskStatus stopOn)
        {
            // A Self abort: a changed earlier condition ends the running child and the composite goes on from it.
            int k;
            if (AbortsSelf && children.Count > current && children[current].status == TaskStatus.Running && (k = ConditionsChanged(current, out var now)) >= 0)
            { children[current].Abort(); ResumeAt(k, now); }
            // A lower-priority abort: an earlier sibling composite whose conditions changed takes over.
            for (int i = 0; i < current && i < children.Count; i++)
                if (children[i] is Composite sib && sib.AbortsLower && children[current].status == TaskStatus.Running && (k = sib.ConditionsChanged(sib.children.Count, out var result)) >= 0)
                { children[current].Abort(); current = i; sib.ResumeAt(k, result); break; }
            while (current < children.Count)
            {
                var child = children[current];
                var s = _resumeAt == current ? _resumeStatus : child.Tick();
                _resumeAt = -1;
                seen[child] = s;
                if (s == TaskStatus.Running) return s;
                if (s == stopOn) return s;
                current++;
            }
            return stopOn == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    public class Sequence : Composite { internal override TaskStatus Step() => Run(TaskStatus.Failure); }
    public class Selector : Composite { internal override TaskStatus Step() => Run(TaskStatus.Success); }

    // Runs every child each tick: fails when one fails, succeeds when all have succeeded.
    public class Parallel : Composite
    {
        internal override TaskStatus Step()
        {
            bool running = false;
            foreach (var c in children)
            {
                if (c.status == TaskStatus.Success && seen.ContainsKey(c)) continue;
                var s = c.Tick();
                seen[c] = s;
                if (s == TaskStatus.Failure) { foreach (var o in children) o.Abort(); return s; }
                running |= s == TaskStatus.Running;
            }
            return running ? TaskStatus.Running : TaskStatus.Success;
        }
    }

    public class Inverter : Task
    {
        internal override TaskStatus Step()
        {
            var s = children[0].Tick();
            return s == TaskStatus.Success ? TaskStatus.Failure : s == TaskStatus.Failure ? TaskStatus.Success : s;
        }
    }

    // Runs its child count times (count=-1: forever), one run a tick.
    public class Repeater : Task
    {
        public int count = -1;
        int _done;
        public override void OnStart() => _done = 0;
        internal override TaskStatus Step()
        {
            if (children[0].Tick() == TaskStatus.Running) return TaskStatus.Running;
            return count >= 0 && ++_done >= count ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }
        public abstract object GetValue();
        public abstract void SetValue(object value);
    }

    public class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }
        public override object GetValue() => Value;
        public override void SetValue(object value) => Value = (T)value;
    }

    public class SharedFloat : SharedVariable<float> { public static implicit operator SharedFloat(float v) => new SharedFloat { Value = v }; }
    public class SharedBool : SharedVariable<bool> { public static implicit operator SharedBool(bool v) => new SharedBool { Value = v }; }
    public class SharedInt : SharedVariable<int> { public static implicit operator SharedInt(int v) => new SharedInt { Value = v }; }

    public abstract class Behavior : MonoBehaviour
    {
        readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();
        Task _root;
        bool _running, _paused;
        public bool RestartWhenComplete = true;
        public TaskStatus ExecutionStatus { get; private set; } = TaskStatus.Inactive;

        /// <summary>A shared variable is bound to the tasks' fields of its name.</summary>
        public void SetVariable(string name, SharedVariable value)
        {
            value.Name ??= name;
            _variables[name] = value;
            if (_root != null) Bind();
        }

        public SharedVariable GetVariable(string name) => _variables.TryGetValue(name, out var v) ? v : null;

        /// <summary>Loads the tree from Resources (e.g. "AI/Defend") or from its text.</summary>
        public void LoadTree(string resource) => Parse(Resources.Load<TextAsset>(resource)?.text ?? throw new ArgumentException("no tree " + resource));

        public void Parse(string text)
        {
            var stack = new List<(int depth, Task task)>();
            _root = null;
            foreach (var raw in text.Split('\n'))
            {
                var line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var task = Create(parts[0]);
                foreach (var p in parts.Skip(1)) Set(task, p.Substring(0, p.IndexOf('=')), p.Substring(p.IndexOf('=') + 1));
                task.Owner = this;
                while (stack.Count > 0 && stack[stack.Count - 1].depth >= depth) stack.RemoveAt(stack.Count - 1);
                if (stack.Count == 0) _root = task; else stack[stack.Count - 1].task.children.Add(task);
                stack.Add((depth, task));
            }
            Bind();
            foreach (var t in _root.All()) t.OnAwake();
        }

        static Task Create(string name)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                .FirstOrDefault(t => t.Name == name && typeof(Task).IsAssignableFrom(t) && !t.IsAbstract);
            return (Task)Activator.CreateInstance(type ?? throw new ArgumentException("unknown task " + name));
        }

        static void Set(Task task, string field, string value)
        {
            if (field == "abort") { ((Composite)task).abortType = Enum.Parse<AbortType>(value); return; }
            var f = task.GetType().GetField(field) ?? throw new ArgumentException($"{task.GetType().Name} has no field {field}");
            var t = f.FieldType;
            object v = typeof(SharedVariable).IsAssignableFrom(t) ? Shared(t, value)
                : t.IsEnum ? Enum.Parse(t, value) : t == typeof(Vector2Int) ? Vector2IntOf(value.Split(','))
                : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            f.SetValue(task, v);
        }

        static Vector2Int Vector2IntOf(string[] xy) => new Vector2Int(int.Parse(xy[0], CultureInfo.InvariantCulture), int.Parse(xy[1], CultureInfo.InvariantCulture));

        static SharedVariable Shared(Type t, string value)
        {
            var s = (SharedVariable)Activator.CreateInstance(t);
            var vt = t.GetProperty("Value").PropertyType;
            s.SetValue(Convert.ChangeType(value, vt, CultureInfo.InvariantCulture));
            return s;
        }

        void Bind()
        {
            foreach (var task in _root.All())
                foreach (var f in task.GetType().GetFields())
                    if (_variables.TryGetValue(f.Name, out var v) && f.FieldType.IsInstanceOfType(v)) f.SetValue(task, v);
        }

        public void EnableBehavior()
        {
            if (_paused) { _paused = false; foreach (var t in _root.All()) t.OnPause(false); }
            _running = _root != null;
        }

        /// <summary>Stops the tree (OnBehaviorComplete on every task), or pauses it.</summary>
        public void DisableBehavior(bool pause = false)
        {
            if (!_running || _root == null) return;
            if (pause) { _paused = true; _running = false; foreach (var t in _root.All()) t.OnPause(true); return; }
            _running = false;
            _root.Abort();
            foreach (var t in _root.All()) t.OnBehaviorComplete();
        }

        /// <summary>One tick of the tree; a completed tree restarts on the next tick.</summary>
        public void Tick()
        {
            if (!_running) return;
            ExecutionStatus = _root.Tick();
            if (ExecutionStatus != TaskStatus.Running && !RestartWhenComplete) DisableBehavior();
        }

        void Update() => Tick();
        void OnDestroy() => DisableBehavior();
    }

    public class BehaviorTree : Behavior { }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
