/*
 * Sign-in activities add one query for the day currently available to claim.
 */
using Cysharp.Threading.Tasks;
using GamePlay.Assign;
using Gameplay.Net;
using HotfixCfg;
using Newtonsoft.Json.Linq;
using NORSANIX;
using UnityEngine;


public interface ISignUpActivity  // 签到专属接口
{
    int GetCurSignDay();  // 获取当前可领取的天数
}
