/*
 * One shared instance hooks its tick to the engine's frame event, and FadeIn or FadeOut set a
 * target and rate that each tick walks the progress toward.
 */
using UnityEngine;

namespace AOT.PostProcess.ColorFade
{
    /// <summary>The full-screen black fade: fadeProgress 1 is black, 0 clear; FadeIn and FadeOut move it over frames.</summary>
    public class GlobalFadeManager
    {
        public static readonly GlobalFadeManager instance = new GlobalFadeManager();
        public float fadeProgress { get; private set; }
        float _target, _speed;

        GlobalFadeManager() { EngineLoop.OnFrame += _Tick; }

        public void FadeIn(float duration) => _Start(1, duration);
        public void FadeOut(float duration) => _Start(0, duration);

        void _Start(float target, float duration)
        {
            _target = target;
            // The rate per second is 1/duration, so 0.5 s gives 2 and a full fade takes half a
            // second; a duration of 0 or less jumps straight to the target.
            _speed = duration <= 0 ? float.MaxValue : 1 / duration;
            if (duration <= 0) fadeProgress = target;
        }

        void _Tick() => fadeProgress = Mathf.MoveTowards(fadeProgress, _target, _speed * Time.unscaledDeltaTime);
    }
}
