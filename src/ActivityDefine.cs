/*
 * Declares the contracts an activity implements. IActivity exposes the activity's id, group,
 * status, time window, red point and UI node, along with lifecycle calls; Initialize and Update
 * both take ActivityInfo. IActivityNode binds a GameObject, receives data, and refreshes and ticks
 * the activity's UI.
 */
using System;
using Cysharp.Threading.Tasks;
using Gameplay.Area.GroundIcon;
using Gameplay.Area.Mail;
using Gameplay.Battle.SkillSystem;
using Gameplay.Net;
using HotfixCfg;
using Newtonsoft.Json.Linq;
using NORSANIX;
using UnityEngine;


/// <summary>
/// 活动接口
/// </summary>
public interface IActivity
{
    int Id { get; }
    int ActivityGroupId { get; }
    ActivityStatus Status { get; }
    DateTime StartTime { get; }
    DateTime EndTime { get; }
    /// <summary>
    /// The UI-side half of the activity, declared below as IActivityNode.
    /// </summary>
    IActivityNode ActivityNode { get; }
    RedPointNode m_RedPoint { get; }
    /// <summary>
    /// 初始化
    /// </summary>
    void Initialize(ActivityInfo data);

    /// <summary>
    /// 开始
    /// </summary>
    void Start();

    /// <summary>
    /// 更新
    /// </summary>
    void Update(ActivityInfo data);

    /// <summary>
    /// 结束
    /// </summary>
    void End();

    bool IsActive(); //是否处于可玩状态
    string UIPrefabPath();

    void ActivityServerRequest();

    ActivityInfo GetActivityInfo();

    cfg.ActorCfg.DataActivity GetDataActivity();

    int GetRedNodeMsgCount();

    bool IsClientCompleted();
}
/// <summary>
/// 活动节点接口
/// </summary>
public interface IActivityNode
{
    bool IsBindUI { get; set; }
    void BindUI(GameObject go);
    void SetData(ActivityInfo info);
    void Refresh();
    /// <summary>
    /// Takes a float delta, unlike IActivity.Update, which takes ActivityInfo.
    /// </summary>
    void Update(float deltaTime);
    void Release();
}
