// The behaviour-tree runner's rules that the AI tasks rest on.
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The test and the tree hold the same Flag instance, so a value set by the test is what
    /// IsFlagSet reads on the next tick.
    /// </summary>
    public class Flag : SharedVariable<bool> { }

    public class IsFlagSet : Conditional
    {
        public Flag flag;
        /// <summary>
        /// The condition succeeds while the flag is true and fails otherwise, and it never returns
        /// Running.
        /// </summary>
        public override TaskStatus OnUpdate() => flag.Value ? TaskStatus.Success : TaskStatus.Failure;
    }

    public class Work : Action
    {
        /// <summary>
        /// Log is static and shared by every Work instance, so each test clears it first.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        public string tag;
        public int ticks = 2;
        int _left;
        public override void OnStart() { _left = ticks; Log.Add(tag + ":start"); }
        /// <summary>
        /// The pre-decrement makes ticks the number of updates to success: ticks=3 gives Running,
        /// Running, then Success on the third update, and ticks=1 succeeds on the first.
        /// </summary>
        public override TaskStatus OnUpdate() => --_left > 0 ? TaskStatus.Running : TaskStatus.Success;
        public override void OnEnd() => Log.Add(tag + ":end");
        public override void OnBehaviorComplete() => Log.Add(tag + ":complete");
    }

    [Collection("Engine")]
    public class BehaviorTreeTests
    {
        /// <summary>
        /// The text nests tasks by indentation and sets task fields as name=value. The Flag is
        /// bound under the name "flag" before the tree is enabled.
        /// </summary>
        static BehaviorTree Tree(string text, Flag flag)
        {
            var tree = new GameObject("ai").AddComponent<BehaviorTree>();
            tree.Parse(text);
            tree.SetVariable("flag", flag);
            tree.EnableBehavior();
            return tree;
        }

        [Fact]
        public void RunningTaskResumesWithoutStartAndStopCompletesEveryTask()
        {
            Work.Log.Clear();
            var tree = Tree("Sequence\n  Work tag=a ticks=3", new Flag());
            // All three ticks go to the same run of "a", which starts once and ends on the third
            // tick.
            tree.Tick(); tree.Tick(); tree.Tick();
            Assert.Equal(new[] { "a:start", "a:end" }, Work.Log);
            tree.Tick();
            // The fourth tick restarted "a"; disabling the tree ends the running task and then
            // calls OnBehaviorComplete on it.
            tree.DisableBehavior();
            Assert.Equal(new[] { "a:start", "a:end", "a:start", "a:end", "a:complete" }, Work.Log);
            Object.DestroyImmediate(tree.gameObject);
        }

        [Fact]
        public void ChangedConditionAbortsTheLowerBranch()
        {
            Work.Log.Clear();
            var flag = new Flag();
            var tree = Tree("Selector\n  Sequence abort=LowerPriority\n    IsFlagSet\n    Work tag=hit ticks=1\n  Work tag=patrol ticks=9", flag);
            // On both ticks IsFlagSet fails, so the selector falls to patrol, which starts on the
            // first tick and is still running after the second.
            tree.Tick(); tree.Tick();
            flag.Value = true;
            // The lower-priority abort re-checks the condition on this tick: patrol is ended, and
            // hit, with ticks=1, starts and ends within the same tick.
            tree.Tick();
            Assert.Equal(new[] { "patrol:start", "patrol:end", "hit:start", "hit:end" }, Work.Log);
            Object.DestroyImmediate(tree.gameObject);
        }

        [Fact]
        public void SelfAbortEndsTheRunningChildWhenItsConditionFails()
        {
            Work.Log.Clear();
            var flag = new Flag { Value = true };
            var tree = Tree("Sequence abort=Self\n  IsFlagSet\n  Work tag=chase ticks=9", flag);
            tree.Tick();
            flag.Value = false;
            // Changing the flag alone does nothing; the self-abort is seen only on the next tick.
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            tree.Tick();
            // On the next tick the re-checked condition fails, chase is ended, and the whole
            // sequence reports Failure.
            Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);
            Assert.Equal(new[] { "chase:start", "chase:end" }, Work.Log);
            Object.DestroyImmediate(tree.gameObject);
        }
    }
}
