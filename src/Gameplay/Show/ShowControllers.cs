using System;
using System.Collections.Generic;
using cfg.ShowCfg;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Gameplay.Show
{
    /// <summary>The scene component a show acts on (the root of its scene); one kind per show scene.</summary>
    public class ShowComponent : MonoBehaviour { }
    public class RaffleShowComponent : ShowComponent { }
    public class ShopShowComponent : ShowComponent { }
    public class PVPSettleShowComponent : ShowComponent { }
    public class SweepShowComponent : ShowComponent { }

    /// <summary>
    /// A show without 3D: it records what it was asked to show (the data, the camera moves) on the
    /// component it was bound to; a camera move ends at once and calls its callback.
    /// </summary>
    public abstract class ShowControllerBase<TComponent> : IShow where TComponent : ShowComponent
    {
        public TComponent Component { get; private set; }
        public readonly List<object> Shown = new List<object>();
        public readonly List<string[]> CameraAnims = new List<string[]>();
        public bool IsShowing { get; private set; }

        public abstract E_ShowSceneType ShowSceneType { get; }

        public void SetInfo(TComponent component) => Component = component;

        public virtual UniTask RefreshShow(object data = null)
        {
            IsShowing = true;
            Shown.Add(data);
            return UniTask.CompletedTask;
        }

        public void PlayCameraAnim(Action callback, params string[] args)
        {
            CameraAnims.Add(args);
            callback?.Invoke();
        }

        public virtual void ExitShow()
        {
            IsShowing = false;
            Shown.Clear();
        }
    }

    /// <summary>The main scene's and the main interface's show.</summary>
    public class ShowController : ShowControllerBase<ShowComponent>
    {
        public override E_ShowSceneType ShowSceneType => E_ShowSceneType.MainScene;
    }

    /// <summary>The draw scene's show: the drawn characters' models are what it was shown.</summary>
    public class RaffleShowController : ShowControllerBase<RaffleShowComponent>
    {
        public override E_ShowSceneType ShowSceneType => E_ShowSceneType.Raffle;
        public void ClearModels() => Shown.Clear();
    }

    /// <summary>The shop scene's show; ticked each frame by ShowManager.</summary>
    public class ShopShowController : ShowControllerBase<ShopShowComponent>
    {
        public override E_ShowSceneType ShowSceneType => E_ShowSceneType.ShopScene;
        /// <summary>The timeline whose character was last placed for the shop panel.</summary>
        public string AdjustedTimeline { get; private set; }
        public int Frames { get; private set; }

        public void Update()
        {
            if (IsShowing) Frames++;
        }

        public UniTask AdjustCharacterPositionForScreen(RectTransform shopPanelRect, string timelineName)
        {
            AdjustedTimeline = timelineName;
            return UniTask.CompletedTask;
        }
    }

    public class PVPSettleShowController : ShowControllerBase<PVPSettleShowComponent>
    {
        public override E_ShowSceneType ShowSceneType => E_ShowSceneType.PVPSettle;
    }

    public class SweepShowController : ShowControllerBase<SweepShowComponent>
    {
        public override E_ShowSceneType ShowSceneType => E_ShowSceneType.Sweep;
    }
}
