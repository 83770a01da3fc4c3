/*
 * Plays the clips of a Timeline AnimationTrack on a transform hierarchy, crossfading between
 * consecutive clips. The constructor collects the clips sorted by start time and registers
 * _LogicUpdate with MonoHelper, so Dispose must be called to unregister it. Sample(time) only
 * accepts times that move forward. It drops finished clips and queues clips whose start time was
 * just crossed, keeping at most two. Each logic update then advances every queued clip by the
 * frame time and asks each to sample itself. When two clips are queued, it blends their
 * per-transform poses into the hierarchy.
 */
using System;
using System.Collections.Generic;
using PhxhSDK;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Gameplay.Story.Cmp.Anim
{
    public class WrapAnimTimeline
    {
        public Transform rootTrans { get; private set; }
        
        public List<CacheAnimClipInfo> clipInfos = new List<CacheAnimClipInfo>();
        private List<CacheAnimPlayInfo> _playInfos = new List<CacheAnimPlayInfo>();

        private float _lastTime = -1;
        private List<Transform> _transList;

        public WrapAnimTimeline(TimelineTrackWrapper<AnimationTrack> track, Transform rootTrans)
        {
            this.rootTrans = rootTrans;
            var clips = track.GetClips();
            foreach (var timelineClip in clips)
            {
                // Timeline clips whose asset is not an AnimationPlayableAsset, or that have no
                // AnimationClip, are skipped.
                if (timelineClip.asset is not AnimationPlayableAsset animPlayInfo)
                {
                    continue;
                }

                var curAniClip = animPlayInfo.clip;
                if (curAniClip == null)
                {
                    continue;
                }

                var cacheClip = new CacheAnimClipInfo()
                {
                    clip = curAniClip,
                    startTime = (float) timelineClip.start,
                    during = (float) timelineClip.duration,
                    isLoop = curAniClip.isLooping
                };
                clipInfos.Add(cacheClip);
            }

            // The list is sorted so Sample can stop at the first clip that starts after the
            // requested time.
            clipInfos.Sort((a, b) => a.startTime.CompareTo(b.startTime));

            _transList = new List<Transform>();
            var trans = rootTrans.GetComponentsInChildren<Transform>();
            _transList.AddRange(trans);
            
            // Registers _LogicUpdate to be called from here on.
            MonoHelper.instance.AddAction(EActionType.LogicUpdate,_LogicUpdate);
        }

        /// <summary>
        /// Switches to a new hierarchy and drops every queued clip. _lastTime is reset to 0 rather
        /// than the constructor's -1, so a clip starting exactly at 0 is not queued again
        /// afterward.
        /// </summary>
        public void ReBindTrans(Transform inTrans)
        {
            rootTrans = inTrans;
            _transList.Clear();
            var trans = rootTrans.GetComponentsInChildren<Transform>();
            _transList.AddRange(trans);
            _playInfos.Clear();
            _lastTime = 0;
        }

        public void Sample(float time)
        {
            // Times that do not move forward are ignored, so seeking backward does nothing.
            if (time <= _lastTime)
            {
                return;
            }

            for (int i = 0; i < _playInfos.Count; i++)
            {
                var curPlayInfo = _playInfos[i];
                var curClip = curPlayInfo.clipInfo;
                var endTime = curClip.startTime + curClip.during;
                // Clips that have not yet run for their full duration are kept.
                if (curPlayInfo.passTime < curClip.during)
                {
                    //动画没播放完毕
                    continue;
                }

                //检测是回弹动画没有回弹完,那么不移除
                if (!curPlayInfo.isInLerp)
                {
                    if (endTime < time)
                    {
                        _playInfos.RemoveAt(i);
                        // Steps back one index so the element shifted into slot i is not skipped.
                        i--;
                    }
                }
            }

            foreach (var curStartClip in clipInfos)
            {
                // Clips are queued only when their start falls in the window (_lastTime, time].
                // Example: with _lastTime 1.0 and time 1.5, a clip starting at 1.2 is queued but
                // one starting at 1.0 is not.
                if (curStartClip.startTime > time)
                {
                    break;
                }

                if (curStartClip.startTime <= _lastTime)
                {
                    continue;
                }

                var cacheInfo = new CacheAnimPlayInfo()
                {
                    clipInfo = curStartClip
                };
                _playInfos.Add(cacheInfo);
            }

            // The oldest entries are dropped so that at most the pair crossfaded in _LogicUpdate
            // remains.
            while (_playInfos.Count > 2)
            {
                _playInfos.RemoveAt(0);
            }

            _lastTime = time;
        }

        private void _LogicUpdate()
        {
            // The whole update is skipped while the story manager's first-show flag is set.
            if (StoryManager.instance.isFirstShowFlag)
            {
                return;
            }
            
                //检查是否在镜头中
                var isInCamera = true;
                var mainCamera = StoryManager.instance.cameraManager.mainCamera;
                //检测视角不在摄像机画面内
                var curPosToViewportPoint = mainCamera.WorldToViewportPoint(rootTrans.position);
                // The viewport margins allow 0.2 of the screen width on each side, 0.6 below and
                // 0.4 above. Off-screen clips still advance passTime but are not sampled.
                if (curPosToViewportPoint.x < -0.2f || curPosToViewportPoint.x > 1.2f
                                                   || curPosToViewportPoint.y < -0.6f ||
                                                   curPosToViewportPoint.y > 1.4f)
                {
                    isInCamera = false;
                }
                
                //前进时间
                var deltaTime = Time.deltaTime;
                for (int i = 0; i < _playInfos.Count; i++)
                {
                    var curPlayInfo = _playInfos[i];
                    curPlayInfo.passTime += deltaTime;

                    if (isInCamera)
                    {
                        curPlayInfo.Sample(rootTrans, _transList);
                    }
                }

                if (!isInCamera)
                {
                    //镜头外没必要做了
                    return;
                }
                
                //如果多于1条,那么考虑过渡帧问题
                if (_playInfos.Count > 1)
                {
                    var firstInfo = _playInfos[0];
                    var secondInfo = _playInfos[1];
                    
                    //两个动作之间差了多少时间
                    var DifTime =(firstInfo.clipInfo.startTime + firstInfo.clipInfo.during) - secondInfo.clipInfo.startTime;
                    if (DifTime <= 0.1f)
                    {
                        DifTime = 0.1f;
                    }
                    //最后的过渡要减掉过渡的时间
                    if (DifTime > secondInfo.clipInfo.clip.length)
                    {
                        DifTime = secondInfo.clipInfo.clip.length;
                    }
                    var secondClipNowTime = secondInfo.passTime;
                    // The blend weight comes from the second clip's elapsed time. For example,
                    // 0.2s into a 0.4s overlap gives 0.5.
                    var lerpValue = Mathf.Clamp01(secondClipNowTime / DifTime);

                    // Both play infos' pose arrays are read at the same index as _transList.
                    for (int i = 0; i < _transList.Count; i++)
                    {
                        var firstPos = firstInfo.localPos[i];
                        var firstRot = firstInfo.localRot[i];
                        var firstLocalScale = firstInfo.localScale[i];
                        var secondPos = secondInfo.localPos[i];
                        var secondRot = secondInfo.localRot[i];
                        var secondLocalScale = secondInfo.localScale[i];
                     
                        var targetPos = Vector3.Lerp(firstPos, secondPos, lerpValue);
                        var targetRot = Quaternion.Lerp(firstRot, secondRot, lerpValue);
                        var targetLocalScale = Vector3.Lerp(firstLocalScale, secondLocalScale, lerpValue);
                        
                        var curTrans = _transList[i];
                        curTrans.localPosition = targetPos;
                        curTrans.localRotation = targetRot;
                        curTrans.localScale = targetLocalScale;
                    }

                    // Once the blend completes, the first clip is removed. Until then it is
                    // flagged isInLerp, so Sample will not remove it mid-blend.
                    if (lerpValue >= 1)
                    {
                        //过渡完毕
                        _playInfos.RemoveAt(0);
                    }
                    else
                    {
                        firstInfo.isInLerp = true;
                    }
                }
        }

        public void Dispose()
        {
            // Without this call, the registered callback keeps running after this object is no
            // longer used.
            MonoHelper.instance.RemoveAction(EActionType.LogicUpdate,_LogicUpdate);
        }
    }
}
