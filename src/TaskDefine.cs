using Cysharp.Threading.Tasks;
using Gameplay.Net;
using HotfixCfg;
using Newtonsoft.Json.Linq;
using NORSANIX;
using UnityEngine;


/// <summary>
/// InValid is 0, so a default task state is invalid, not uncompleted.
/// </summary>
public enum TaskState
{
    InValid = 0,   //无效状态
    Uncompleted = 1,   //未完成
    Available = 2,   //可领取
    Claimed = 3   //已领取
    
}

/// <summary>
/// 任务UI接口 
/// </summary>
public interface ITask
{
    /// <summary>
    /// 设置任务的状态
    /// </summary>
    void SetStatus(TaskState status);
}
