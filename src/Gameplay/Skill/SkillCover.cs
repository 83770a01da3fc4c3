/*
 * Fades the alpha of a black RawImage over time, taking the image from
 * GameWrapper.CmpUISkillCover. FadeIn and FadeOut set the start alpha, the target alpha and the
 * duration, then apply the first frame immediately. LogicUpdate must then be called every tick
 * with the elapsed time to move the fade forward. It stops changing the alpha once elapsed time
 * reaches the duration. FadeOut begins from whatever alpha is showing, so it can take over
 * smoothly from an unfinished fade-in. The object is left active after fading out to alpha 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Skill
{
    /// <summary>
    /// 技能遮罩,用于覆盖按钮遮住玩家视线
    /// </summary>
    public class SkillCover
    {

        private static readonly int MainColor = Shader.PropertyToID("_MainColor");
        private GameObject _rootObj;
        private float _nowAlpha;
        private float _startAlpha;
        private float _targetAlpha;

        private float _passTime;
        private float _totalTime;
        
        private EFadeStatus _fadeStatus;
        
        private RawImage _rawImage;

        public SkillCover()
        {
            _rawImage = GameWrapper.CmpUISkillCover.rawImage;
            _rootObj = _rawImage.gameObject;
            _rootObj.SetActive(false);
            _fadeStatus = EFadeStatus.None;
        }

        public void FadeIn(float totalTime,float targetAlpha)
        {
            _targetAlpha = targetAlpha;
            _totalTime = totalTime;
            // FadeIn always restarts from alpha 0 rather than from the current alpha.
            _nowAlpha = 0;
            _startAlpha = _nowAlpha;
            _passTime = 0f;
            _UpdateAlpha();
            _rootObj.SetActive(true);
            _fadeStatus = EFadeStatus.FadeIn;
        }

        public void FadeOut(float totalTime)
        {
            _targetAlpha = 0f;
            _startAlpha = _nowAlpha;
            _passTime = 0;
            _totalTime = totalTime;
            _UpdateAlpha();
            _rootObj.SetActive(true);
            _fadeStatus = EFadeStatus.FadeOut;
        }

        private void _UpdateAlpha()
        {
            // A zero duration snaps straight to the target, which also avoids dividing by zero
            // below.
            if (_totalTime == 0)
            {
                _nowAlpha = _targetAlpha;
                _rawImage.color = new UnityEngine.Color(0f,0f,0f, _nowAlpha);
            }
            else
            {
                // Example: start 0, target 0.6, total 0.5s. After 0.25s, lerpValue is 0.5 and the
                // alpha is 0.3.
                var lerpValue = Mathf.Clamp01(_passTime / _totalTime);
                var targetAlpha = Mathf.Lerp(_startAlpha, _targetAlpha, lerpValue);
                _nowAlpha = targetAlpha;

                _rawImage.color = new UnityEngine.Color(0f,0f,0f, _nowAlpha);
            }
        }

        public void LogicUpdate(float dt)
        {
            switch (_fadeStatus)
            {
                case EFadeStatus.FadeIn:
                case EFadeStatus.FadeOut:
                    _passTime += dt;
                    // The status is cleared before the final _UpdateAlpha call, so the last frame
                    // still lands exactly on the target because Clamp01 caps the fraction at 1.
                    if (_passTime >= _totalTime)
                    {
                        _fadeStatus = EFadeStatus.None;
                    }

                    _UpdateAlpha();
                    break;
            }
        }

        public enum EFadeStatus
        {
            None,
            FadeIn,
            FadeOut
        }
    }
}
