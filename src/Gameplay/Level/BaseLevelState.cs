/*
 * Base class for level states that holds the owning level, skips Run while that level is paused,
 * and routes screen and grid-cell clicks to subclass handlers. Cell clicks pass a guide check
 * first, and a helper lets a state wait for a fade out before going on.
 */
using AOT.PostProcess.ColorFade;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay.Guide;
using AlnoLor;
using PhxhSDK;
using TGS;
using UnityEngine;

namespace Gameplay.Level
{
    public abstract class BaseLevelState : NBaseState
    {
        protected Level _level;
        public BaseLevelState(Level level, int stateId) : base(stateId)
        {
            _level = level;
        }
        protected async UniTask _WaitBlackOut()
        {
            // There is nothing to wait for at progress 0.5 or below; otherwise it fades out over
            // 0.5 s and waits the same time, so the caller resumes once the fade ends.
            if (GlobalFadeManager.instance.fadeProgress <= 0.5f)
            {
                return;
            }
            GlobalFadeManager.instance.FadeOut(0.5f);
            await UniTask.WaitForSeconds(0.5f);
        }

        public override void Run(float dt)
        {
            // A paused level gets no state ticks until it resumes.
            if(_level.IsPause())
                return;
            base.Run(dt);
        }
        protected override void _OnEnter(NBaseState exitState, object param) { }
        protected override void _OnRunning() { }
        protected override void _OnExit(NBaseState exitState, object param) { }

        public void ClickFromScreen(Vector2 screenPos) { _OnClick(screenPos); }
        protected abstract void _OnCellClick(TerrainGridSystem tgs, int cellIndex, int buttonIndex);
        protected abstract void _OnClick(Vector2 screenPosition);
        protected void CheckCellClick(TerrainGridSystem tgs, int cellIndex, int buttonIndex)
        {
            // While a guide runs, a click on any cell other than its FloorIndex only sends
            // ShowCanvasAlpha with false and returns, so neither OnClickCellInput nor _OnCellClick
            // fires.
            if (Singlenton<GuideManager>.Instance.IsGuiding && Singlenton<GuideManager>.Instance.FloorIndex != cellIndex)
            {
                Singlenton<EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.ShowCanvasAlpha, false);
                return;
            }
            Singlenton<EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.OnClickCellInput, cellIndex);
            if (DebugUtil.LogEnable) {
                DebugUtil.LogG($"用户点击格子:{cellIndex}","CheckCellClick");
            }
            _OnCellClick(tgs, cellIndex, buttonIndex);
        }
    }
}
