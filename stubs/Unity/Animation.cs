// Stand-in for Unity's animation sampling and the Timeline package as the client calls them:
// AnimationClip curves (AnimationCurve keys, linear between them) sampled onto a model's
// transforms by relative path; Timeline animation tracks holding clips with a start and a
// duration; the camera's viewport projection (orthographic, looking along its forward axis).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public readonly List<Keyframe> keys = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] keys) { this.keys.AddRange(keys); this.keys.Sort((a, b) => a.time.CompareTo(b.time)); }

        /// <summary>The value at a time: linear between keys, held before the first and after the last.</summary>
        public float Evaluate(float time)
        {
            if (keys.Count == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Count; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Count - 1].value;
        }
    }

    public partial class AnimationClip
    {
        public bool isLooping { get; set; }
        readonly List<(string path, string property, AnimationCurve curve)> _curves = new List<(string, string, AnimationCurve)>();

        /// <summary>Animates a transform property ("localPosition.x", "localScale.y", "localEulerAngles.z" ...) of the child at relativePath ("" for the root).</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            _curves.Add((relativePath, propertyName, curve));
            foreach (var key in curve.keys) length = Mathf.Max(length, key.time);
        }

        /// <summary>Puts the model in the clip's pose at a time (wrapped when the clip loops).</summary>
        public void SampleAnimation(GameObject go, float time)
        {
            if (isLooping && length > 0) time %= length;
            foreach (var (path, property, curve) in _curves)
            {
                var t = string.IsNullOrEmpty(path) ? go.transform : go.transform.Find(path);
                if (t == null) continue;
                var parts = property.Split('.');
                float value = curve.Evaluate(time);
                Vector3 Set(Vector3 v) { if (parts[1] == "x") v.x = value; else if (parts[1] == "y") v.y = value; else v.z = value; return v; }
                switch (parts[0])
                {
                    case "localPosition": t.localPosition = Set(t.localPosition); break;
                    case "localScale": t.localScale = Set(t.localScale); break;
                    case "localEulerAngles": t.localEulerAngles = Set(t.localEulerAngles); break;
                }
            }
        }
    }

    public static class TransformAnimationExtensions
    {
        public static void SetLocalPositionAndRotation(this Transform t, Vector3 localPosition, Quaternion localRotation)
        {
            t.localPosition = localPosition;
            t.localRotation = localRotation;
        }
    }

    public partial class Camera
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect { get; set; } = 16f / 9f;

        /// <summary>(0,0) bottom left to (1,1) top right of the view; z is the distance along the camera's forward axis.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
        }
    }
}

namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : Object { }
}

namespace UnityEngine.Timeline
{
    public class AnimationPlayableAsset : Playables.PlayableAsset
    {
        public AnimationClip clip { get; set; }
    }

    public class TimelineClip
    {
        public Object asset { get; set; }
        public double start { get; set; }
        public double duration { get; set; }
    }

    public abstract class TrackAsset : Playables.PlayableAsset
    {
        protected readonly List<TimelineClip> _clips = new List<TimelineClip>();
        public IEnumerable<TimelineClip> GetClips() => _clips;
    }

    public class AnimationTrack : TrackAsset
    {
        /// <summary>Adds a clip playing the animation, at time 0 for its length.</summary>
        public TimelineClip CreateClip(AnimationClip clip)
        {
            var timelineClip = new TimelineClip { asset = new AnimationPlayableAsset { clip = clip }, duration = clip.length };
            _clips.Add(timelineClip);
            return timelineClip;
        }
    }
}
