using System;
using cfg.ShowCfg;
using Cysharp.Threading.Tasks;
using Gameplay.Net;
using HotfixCfg;
using Newtonsoft.Json.Linq;
using NORSANIX;
using UnityEngine;
using Object = System.Object;

public interface IShow
{
    /// <summary>
    /// Tells which scene type the show runs in; it is read-only.
    /// </summary>
    E_ShowSceneType ShowSceneType { get;}

    /// <summary>
    /// 刷新演出
    /// </summary>
    /// <param name="data">自定义原始数据</param>
    /// <returns></returns>
    UniTask RefreshShow(Object data=null);
    /// <summary>
    /// 操作运镜
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="args"></param>
    void PlayCameraAnim(Action callback, params string[] args);
    /// <summary>
    /// 退出演出
    /// </summary>
    void ExitShow();
}
