// Stand-in for DOTween (DG.Tweening) as the client calls it: shortcut tweens on transforms and
// OnComplete. Tweens advance once a frame on the frame loop (EngineLoop.OnFrame) by game time,
// with DOTween's default ease (OutQuad); at the end the final value is set and OnComplete runs.
// A tween whose target is destroyed stops silently, as in DOTween's safe mode.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public class Tweener
    {
        static readonly List<Tweener> _running = new List<Tweener>();
        static Tweener() => EngineLoop.OnFrame += Tick;

        readonly Object _target;
        readonly float _duration;
        double _elapsed;
        Action _start, _onComplete;
        Action<float> _apply;

        Tweener(Object target, float duration) { _target = target; _duration = duration; }

        public Tweener OnComplete(Action action) { _onComplete = action; return this; }

        // The start value is read when the tween first runs, as DOTween does.
        internal static Tweener To<T>(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener(target, duration);
            tw._start = () => { var from = get(); tw._apply = p => set(lerp(from, end, p)); };
            _running.Add(tw);
            return tw;
        }

        static void Tick()
        {
            foreach (var tw in _running.ToArray())
            {
                if (tw._target == null) { _running.Remove(tw); continue; }
                try
                {
                    if (tw._start != null) { tw._start(); tw._start = null; }
                    tw._elapsed += Time.deltaTime;
                    bool end = tw._elapsed + 1e-6 >= tw._duration;
                    float x = end ? 1 : (float)(tw._elapsed / tw._duration);
                    tw._apply(x * (2 - x));
                    if (!end) continue;
                    _running.Remove(tw);
                    tw._onComplete?.Invoke();
                }
                catch (Exception e) { _running.Remove(tw); Debug.LogException(e); }
            }
        }
    }

    public static class ShortcutExtensions
    {
        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            Tweener.To(t, () => t.localPosition.x, x => { var v = t.localPosition; v.x = x; t.localPosition = v; }, endValue, duration, Lerp);

        public static Tweener DOPivotX(this RectTransform t, float endValue, float duration) =>
            Tweener.To(t, () => t.pivot.x, x => t.pivot = new Vector2(x, t.pivot.y), endValue, duration, Lerp);

        public static Tweener DOPivot(this RectTransform t, Vector2 endValue, float duration) =>
            Tweener.To(t, () => t.pivot, v => t.pivot = v, endValue, duration, (a, b, p) => a + (b - a) * p);
    }
}
