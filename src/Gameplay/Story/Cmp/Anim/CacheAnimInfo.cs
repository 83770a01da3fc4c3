using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Story.Cmp.Anim
{
    /// <summary>An animation clip of a track: when it starts, how long it plays, whether it loops.</summary>
    public class CacheAnimClipInfo
    {
        public AnimationClip clip;
        public float startTime;
        public float during;
        public bool isLoop;
    }

    /// <summary>A clip in play: its time, and the pose it gave each transform at the last sample (for blending two clips).</summary>
    public class CacheAnimPlayInfo
    {
        public CacheAnimClipInfo clipInfo;
        public float passTime;
        public bool isInLerp;
        public readonly List<Vector3> localPos = new List<Vector3>();
        public readonly List<Quaternion> localRot = new List<Quaternion>();
        public readonly List<Vector3> localScale = new List<Vector3>();

        /// <summary>Poses the model at the clip's time (held at its end unless it loops) and records each transform's pose.</summary>
        public void Sample(Transform root, List<Transform> transList)
        {
            float time = clipInfo.isLoop ? passTime : Mathf.Min(passTime, clipInfo.clip.length);
            clipInfo.clip.SampleAnimation(root.gameObject, time);
            localPos.Clear();
            localRot.Clear();
            localScale.Clear();
            foreach (var t in transList)
            {
                localPos.Add(t.localPosition);
                localRot.Add(t.localRotation);
                localScale.Add(t.localScale);
            }
        }
    }
}
