// The Unity stand-in's engine: lifecycle, views, UniTask waits, tweens. Tests that run frames
// share the "Engine" collection: the frame loop is global, so they must not run in parallel.
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class EngineTests
    {
        /// <summary>
        /// The probe appends the name of each lifecycle message as it is called, in the order the
        /// engine calls them.
        /// </summary>
        class Probe : MonoBehaviour
        {
            public readonly List<string> calls = new List<string>();
            void Awake() => calls.Add("Awake");
            void OnEnable() => calls.Add("OnEnable");
            void Start() => calls.Add("Start");
            void Update() => calls.Add("Update");
        }

        [Fact]
        public void LifecycleRunsInOrderAcrossFrames()
        {
            var p = new GameObject("probe").AddComponent<Probe>();
            // Awake and OnEnable run inside AddComponent itself, before any frame.
            Assert.Equal(new[] { "Awake", "OnEnable" }, p.calls);
            EngineLoop.Frame(0.1f);
            EngineLoop.Frame(0.1f);
            // Start is deferred to the first frame, where it runs before that frame's Update; the
            // second frame adds only Update.
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Update" }, p.calls);
            Object.DestroyImmediate(p.gameObject);
        }

        [Fact]
        public void ViewNodesAreFoundByPath()
        {
            // Each line is "path: Component = value"; a leading "-" creates the node inactive.
            var view = Resources.ParseView("Win", new[] { "Panel/Title: Text = Hello", "-Panel/Ok: Button" });
            var win = Object.Instantiate(view);
            Assert.Equal("Hello", win.transform.Find("Panel/Title").GetComponent<Text>().text);
            Assert.False(win.transform.Find("Panel/Ok").gameObject.activeInHierarchy);
            // Find returns null for a path with no node.
            Assert.Null(win.transform.Find("Panel/Missing"));
            Object.DestroyImmediate(win);
        }

        [Fact]
        public void TapOnInactiveOrNonInteractableButtonDoesNothing()
        {
            var root = new GameObject("root");
            var button = new GameObject("b", typeof(Button)).GetComponent<Button>();
            button.transform.SetParent(root.transform);
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            button.interactable = false;
            // The first tap is ignored because the button is not interactable, and the second
            // because its parent is inactive. Only the tap after the root is reactivated is
            // counted.
            button.OnPointerClick(null);
            button.interactable = true;
            root.SetActive(false);
            button.OnPointerClick(null);
            Assert.Equal(0, clicks);
            root.SetActive(true);
            button.OnPointerClick(null);
            Assert.Equal(1, clicks);
            Object.DestroyImmediate(root);
        }

        [Fact]
        public void DelayResumesAfterItsGameTime()
        {
            int start = Time.frameCount, resumed = 0;
            // resumed stays 0 until the continuation runs, so 0 marks "not yet resumed".
            async UniTaskVoid Wait() { await UniTask.Delay(100); resumed = Time.frameCount; }
            Wait().Forget();
            EngineLoop.Frame(0.05f);
            Assert.Equal(0, resumed);
            // Delay(100) counts 100 ms of game time. After one 0.05 s frame only 50 ms have
            // passed; the second frame reaches 100 ms and resumes on frame start + 2.
            EngineLoop.Frame(0.05f);
            Assert.Equal(start + 2, resumed);
        }

        [Fact]
        public void TweenReachesItsEndAndCompletes()
        {
            var rt = (RectTransform)new GameObject("t", typeof(RectTransform)).transform;
            int completed = 0;
            rt.DOPivotX(1f, 0.3f).OnComplete(() => completed++);
            EngineLoop.Frame(0.1f);
            // The pivot starts at Unity's default x of 0.5, so after a third of the 0.3 s tween it
            // lies strictly between its start and its end.
            Assert.InRange(rt.pivot.x, 0.51f, 0.99f);
            EngineLoop.Frame(0.1f);
            EngineLoop.Frame(0.1f);
            Assert.Equal(1f, rt.pivot.x);
            // After a full 0.3 s the pivot is exactly at 1, and OnComplete has fired once.
            Assert.Equal(1, completed);
            Object.DestroyImmediate(rt.gameObject);
        }
    }
}
