/*
 * Routes camera show requests for each show scene type to a controller registered in Init. For
 * each request it first finds the scene's show component. That comes either from GameSceneManager
 * by scene type or from the root of the current UI view scene. It hands the component to the
 * controller with SetInfo, then asks the controller to refresh or play a camera animation. A
 * missing component, missing controller or wrong controller type ends the call quietly. Init must
 * run before the other members, and only the shop controller is ticked each frame.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Gameplay;
using Gameplay.Show;
using UnityEngine;
using cfg;
using Gameplay.Config;
using Gameplay.Scene;
using PhxhSDK.Res;
using UIRES;
using Object = UnityEngine.Object;


/// <summary>
/// 镜头演出管理器类
/// </summary>
public class ShowManager : PhxhSDK.Singlenton<ShowManager>, PhxhSDK.IInitable, PhxhSDK.IUpdatable
{
    /// <summary>
    /// 场景对应管理器
    /// </summary>
    private Dictionary<cfg.ShowCfg.E_ShowSceneType, IShow> dicShow;
    /// <summary>
    /// Kept apart from dicShow, where the same instance is registered for ShopScene, so Update and
    /// the screen adjustment can reach it without a lookup.
    /// </summary>
    private ShopShowController shopShowController;


    /// <summary>
    /// 初始化方法
    /// </summary>
    public void Init()
    {
        // Initialize the shopShowController
        shopShowController = new ShopShowController();

        //场景对应管理器赋值
        dicShow = new Dictionary<cfg.ShowCfg.E_ShowSceneType, IShow>()
        {
            {cfg.ShowCfg.E_ShowSceneType.MainScene, new ShowController() },
            {cfg.ShowCfg.E_ShowSceneType.MainInterface, new ShowController() },
            {cfg.ShowCfg.E_ShowSceneType.Raffle, new RaffleShowController() },
            {cfg.ShowCfg.E_ShowSceneType.ShopScene, shopShowController},
            {cfg.ShowCfg.E_ShowSceneType.PVPSettle, new PVPSettleShowController()   },
            {cfg.ShowCfg.E_ShowSceneType.Sweep, new SweepShowController()   }
        };

    }

    /// <summary>
    /// Ticks only the shop controller; the other controllers get no per-frame call. Init must have
    /// run first, since shopShowController is set there.
    /// </summary>
    public void Update(float deltaTime)
    {
        // Call the show controller's update method
        shopShowController.Update();
    }

    /// <summary>
    /// 销毁方法
    /// </summary>
    public void Release()
    {
        // Only the dictionary is dropped; shopShowController keeps its instance, while every
        // lookup through TryGetShow needs Init to run again first.
        if (dicShow != null)
        {
            dicShow.Clear();
            dicShow = null;
        }
    }

    /// <summary>
    /// 刷新镜头演出表现
    /// </summary>
    public async UniTask RefreshShow(cfg.ShowCfg.E_ShowSceneType showSceneType, object data = null)
    {
        // Fetched up front for every case, though only MainInterface, PVPSettle and Sweep read it;
        // their components come from the root of the current UI view scene.
        SceneHandle sceneHandle = GameSceneHelper.Instance.GetCurrentUIViewScene();
        switch (showSceneType)
        {
            case cfg.ShowCfg.E_ShowSceneType.MainScene:
                {
                    // Scene-type lookup through GameSceneManager; a null result means no component
                    // is found and nothing is shown.
                    ShowComponent showComponent = GameSceneManager.Instance.GetShowComponent<ShowComponent>(E_SceneType.MainScene);
                    if (null == showComponent)
                        return;
                    if (!TryGetShow(showSceneType, out var show))
                        return;

                    // Guards against a different IShow being registered for this key; a mismatch
                    // returns without showing.
                    if (show is not ShowController mainsceneShowController)
                        return;

                    // SetInfo comes before RefreshShow so the controller acts on the component
                    // found just now.
                    mainsceneShowController.SetInfo(showComponent);

                    await show.RefreshShow(data);
                    break;
                }
            // Uses its own ShowController instance from Init, separate from MainScene's, so the
            // two never overwrite each other's component.
            case cfg.ShowCfg.E_ShowSceneType.MainInterface:
                {
                    ShowComponent showComponent = SceneHandle.GetSceneRootComponent<ShowComponent>(sceneHandle.Scene);
                    if (null == showComponent)
                        return;
                    if (!TryGetShow(showSceneType, out var show))
                        return;

                    if (show is not ShowController mainsceneShowController)
                        return;

                    mainsceneShowController.SetInfo(showComponent);

                    await show.RefreshShow(data);
                    break;
                }
            case cfg.ShowCfg.E_ShowSceneType.Raffle:
                {
                    // Raffle reads its component from the GacyaScene scene type.
                    RaffleShowComponent raffleShowComponent = GameSceneManager.Instance.GetShowComponent<RaffleShowComponent>(E_SceneType.GacyaScene);
                    if (null == raffleShowComponent)
                        return;
                    if (!TryGetShow(showSceneType, out var show))
                        return;

                    if (show is not RaffleShowController raffleShowController)
                        return;
                    raffleShowController.SetInfo(raffleShowComponent);

                    await show.RefreshShow(data);
                    break;
                }
            case cfg.ShowCfg.E_ShowSceneType.ShopScene:
                {
                    ShopShowComponent shopShowComponent = GameSceneManager.Instance.GetShowComponent<ShopShowComponent>(E_SceneType.ShopScene);
                    if (null == shopShowComponent)
                        return;
                    if (!TryGetShow(showSceneType, out var show))
                        return;

                    // The pattern variable is a local that hides the field of the same name; after
                    // Init both refer to one instance.
                    if (show is not ShopShowController shopShowController)
                        return;
                    shopShowController.SetInfo(shopShowComponent);

                    await show.RefreshShow(data);
                    break;
                }
            case cfg.ShowCfg.E_ShowSceneType.PVPSettle:
                {
                    PVPSettleShowComponent pvpSettleShowComponent = SceneHandle.GetSceneRootComponent<PVPSettleShowComponent>(sceneHandle.Scene);
                    if (null == pvpSettleShowComponent)
                        return;
                    if (!TryGetShow(showSceneType, out var show))
                        return;

                    if (show is not PVPSettleShowController pvpSettleShowController)
                        return;
                    pvpSettleShowController.SetInfo(pvpSettleShowComponent);

                    await show.RefreshShow(data);
                    break;
                }
            case cfg.ShowCfg.E_ShowSceneType.Sweep:
                {
                    SweepShowComponent sweepShowComponent = SceneHandle.GetSceneRootComponent<SweepShowComponent>(sceneHandle.Scene);
                    if (null == sweepShowComponent)
                        return;
                    if (!TryGetShow(showSceneType, out var show))
                        return;

                    if (show is not SweepShowController sweepShowController)
                        return;
                    sweepShowController.SetInfo(sweepShowComponent);

                    await show.RefreshShow(data);
                    break;
                }
            // Any type with no case here is logged and skipped; the returned task still completes
            // normally.
            default:
                DebugUtil.LogError($"未实现类型:{showSceneType}");
                break;
        }



    }

    /// <summary>
    /// Only MainScene and ShopScene can play a camera animation; every other type falls out of the
    /// switch and callbackAction is never passed on.
    /// </summary>
    public void PlayCameraAnim(cfg.ShowCfg.E_ShowSceneType showSceneType, Action callbackAction, params string[] args)
    {
        SceneHandle sceneHandle = GameSceneHelper.Instance.GetCurrentUIViewScene();
        switch (showSceneType)
        {
            case cfg.ShowCfg.E_ShowSceneType.MainScene:
                ShowComponent showComponent = GameSceneManager.Instance.GetShowComponent<ShowComponent>(E_SceneType.MainScene);
                if (null == showComponent)
                    return;
                if (!TryGetShow(showSceneType, out var show))
                    return;

                if (show is not ShowController mainsceneShowController)
                    return;

                mainsceneShowController.SetInfo(showComponent);
                show.PlayCameraAnim(callbackAction, args);
                break;

            case cfg.ShowCfg.E_ShowSceneType.ShopScene:
                ShopShowComponent shopShowComponent = GameSceneManager.Instance.GetShowComponent<ShopShowComponent>(E_SceneType.ShopScene);
                if (null == shopShowComponent)
                    return;
                if (!TryGetShow(showSceneType, out var shopShow))
                    return;

                if (shopShow is not ShopShowController shopShowController)
                    return;
                shopShowController.SetInfo(shopShowComponent);

                shopShow.PlayCameraAnim(callbackAction, args);
                break;
        }

    }

    /// <summary>
    /// Returns the raffle controller without calling SetInfo, so its component is whatever the last
    /// Raffle RefreshShow set.
    /// </summary>
    public bool TryGetRaffleShowController(out RaffleShowController raffleShowController)
    {
        if (TryGetShow(cfg.ShowCfg.E_ShowSceneType.Raffle, out var show) && show is RaffleShowController raffle)
        {
            raffleShowController = raffle;
            return true;
        }

        raffleShowController = null;
        return false;
    }

    /// <summary>
    /// 尝试获取演出管理器
    /// </summary>
    private bool TryGetShow(cfg.ShowCfg.E_ShowSceneType showSceneType, out IShow show)
    {
        // Also rejects a key mapped to null, so callers can use show without a null check.
        return dicShow.TryGetValue(showSceneType, out show) && show != null;
    }

    /// <summary>
    /// Unlike the other entry points, it looks up no scene component and calls no SetInfo; the
    /// controller exits with the component it already holds.
    /// </summary>
    public void ExitShow(cfg.ShowCfg.E_ShowSceneType showSceneType)
    {
        if (!TryGetShow(showSceneType, out var show))
            return;

        show.ExitShow();
    }


    /// <summary>
    /// Goes through the field instead of dicShow, and does nothing if Init has not created the shop
    /// controller.
    /// </summary>
    public async UniTask AdjustShopCharacterPositionForScreen(RectTransform shopPanelRect, string timelineName)
    {
        if (shopShowController != null)
        {
            await shopShowController.AdjustCharacterPositionForScreen(shopPanelRect, timelineName);
        }
    }
}
