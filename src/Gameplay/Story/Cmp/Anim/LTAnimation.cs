/*
 * Samples AnimationClips onto a model hierarchy while easing in from the pose the model already
 * held. The constructor captures every Transform under rootObj, including rootObj itself. Every
 * pose list is indexed in parallel with that capture. CacheStartTransInfo stores one pose and
 * CacheOldTransInfo stores another; SampleToStart blends between the two, so both caches must be
 * filled first. Sample and SampleSmoothProgress sample a clip at a given time, blending from the
 * pre-sample pose while passTime is inside a smoothing window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace Gameplay.Story.Cmp.Anim
{
    /// <summary>
    /// 动作缓存与采样(LTAnimation代码)
    /// </summary>
    public class LTAnimation
    {
        /// <summary>
        ///  某个模型的根节点
        /// </summary>
        public GameObject rootObj;

        private List<Transform> _transList;
        private List<Vector3> _posList;
        private List<Quaternion> _rotList;
        private List<Vector3> _localScaleList;

        private List<Vector3> _startPosList;
        private List<Quaternion> _startRotList;
        private List<Vector3> _startLocalScaleList;
        
        public LTAnimation(GameObject rootObj)
        {
            this.rootObj = rootObj;
            _transList = new List<Transform>();
            _posList = new List<Vector3>();
            _rotList = new List<Quaternion>();
            _localScaleList = new List<Vector3>();
            _startPosList = new List<Vector3>();
            _startRotList = new List<Quaternion>();
            _startLocalScaleList = new List<Vector3>();
            // The hierarchy is captured only once, using GetComponentsInChildren's default, which
            // skips inactive children. Transforms added later are never sampled or blended.
            var trans = rootObj.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                var curTran = trans[i];
                _transList.Add(curTran);
            }
        }

        /// <summary>
        /// 用于缓存尚未使用动画或者动画进度&lt;0.0
        /// </summary>
        private void _CacheOldTransInfo()
        {
            // The lists are cleared first so their lengths always match _transList, however often
            // this method is called.
            _posList.Clear();
            _rotList.Clear();
            _localScaleList.Clear();
            for (int i = 0; i < _transList.Count; i++)
            {
                var curTran = _transList[i];
                var localPos = curTran.localPosition;
                _posList.Add(localPos);
                var localRot = curTran.localRotation;
                _rotList.Add(localRot);
                var localScale = curTran.localScale;
                _localScaleList.Add(localScale);
            }
        }

        public void CacheOldTransInfo()
        {
            _CacheOldTransInfo();
        }

        /// <summary>
        /// 缓存某个节点 尚未使用动画之前的状态
        /// </summary>
        public void CacheStartTransInfo()
        {
            _startPosList.Clear();
            _startRotList.Clear();
            _startLocalScaleList.Clear();
            for (int i = 0; i < _transList.Count; i++)
            {
                var curTran = _transList[i];
                var localPos = curTran.localPosition;
                _startPosList.Add(localPos);
                var localRot = curTran.localRotation;
                _startRotList.Add(localRot);
                var localScale = curTran.localScale;
                _startLocalScaleList.Add(localScale);
            }
        }

        /// <summary>
        /// A progress of 0 restores the cached current pose and a progress of 1 restores the start
        /// pose. For example, progress 0.25 gives t = 0.75, which sits 75% of the way toward the
        /// cached current pose. The index reads throw if either cache is empty.
        /// </summary>
        public void SampleToStart(float progress)
        {
            //反着来
            for (int i = 0; i < _transList.Count; i++)
            {
                var curTran = _transList[i];
                //获取起始值
                var startPos = _startPosList[i];
                var startRot = _startRotList[i];
                var startLocalScale = _startLocalScaleList[i];
                
                //获取处于播放状态的值
                var nowPos = _posList[i];
                var nowRot = _rotList[i];
                var nowLocalScale = _localScaleList[i];

                var t = Mathf.Clamp01(1 - progress);
                //插值到正在播放的值
                var targetPos = Vector3.Lerp(startPos, nowPos, t);
                var targetRot = Quaternion.Lerp(startRot, nowRot, t);
                var targetLocalScale = Vector3.Lerp(startLocalScale, nowLocalScale, t);
                curTran.SetLocalPositionAndRotation(targetPos,targetRot);
                curTran.localScale = targetLocalScale;
            }
        }

        /// <summary>
        /// 使用原生采样,但是仅仅当passTime大于0时(动作力度>0),progressTime==动画播放1秒,0.5是1秒采样一般
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="passTime"></param>
        public void SampleSmoothProgress(UnityEngine.AnimationClip clip, float passTime, float progressTime)
        {
            // The smoothing window is a fraction of the clip's length. For example, a 2s clip with
            // progressTime 0.5 blends during its first 1s.
            var curSmoothTime = clip.length * progressTime;
            Sample(clip, passTime, curSmoothTime);
        }


        /// <summary>
        /// 采样lerp值)
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="passTime"></param>
        /// <param name="lerpTime"></param>
        public void SampleLerp(UnityEngine.AnimationClip clip, float passTime, float lerpTime)
        {
            // The pose is cached, then the clip overwrites the transforms, then each transform is
            // pulled back toward the cached pose by (1 - lerpTime). A lerpTime of 0 keeps the old
            // pose and a lerpTime of 1 keeps the sampled pose.
            _CacheOldTransInfo();
            clip.SampleAnimation(rootObj, passTime);
            for (int i = 0; i < _transList.Count; i++)
            {
                var curTran = _transList[i];
                var oldPos = _posList[i];
                var oldRot = _rotList[i];
                var oldLocalScale = _localScaleList[i];
                var targetPos = Vector3.Lerp(oldPos, curTran.localPosition, lerpTime);
                var targetRot = Quaternion.Lerp(oldRot, curTran.localRotation, lerpTime);
                var targetLocalScale = Vector3.Lerp(oldLocalScale, curTran.localScale, lerpTime);
                curTran.SetLocalPositionAndRotation(targetPos,targetRot);
                curTran.localScale = targetLocalScale;
            }
        }

        /// <summary>
        /// 检测时使用Lerp,否则还原
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="passTime"></param>
        public void Sample(UnityEngine.AnimationClip clip, float passTime, float smoothTime)
        {
            // Inside the window the weight grows linearly; for example, smoothTime 0.4 and
            // passTime 0.1 give 0.25. Each call re-caches the pose it produced on the previous
            // frame, so the blend compounds over frames rather than following a straight line. If
            // smoothTime is 0 or below, any non-negative passTime falls through to direct
            // sampling, so this never divides by zero.
            if (passTime < smoothTime)
            {
                var curLerp = passTime / smoothTime;
                SampleLerp(clip, passTime, curLerp);
            }
            else
            {
                // At or beyond the window, the clip is sampled directly with no blending.
                clip.SampleAnimation(rootObj, passTime);
            }
        }

        public void Dispose()
        {
            // After this call the hierarchy list is empty, so later sampling calls loop over
            // nothing.
            _transList.Clear();
            _posList.Clear();
            _rotList.Clear();
            _localScaleList.Clear();
        }
    }
}
