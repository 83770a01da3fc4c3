/*
 * Keeps the cumulative sign-in object and its pop-up in step with OnPartLogicRefresh events, and
 * decides whether the daily sign-in window opens. Init must run first because it creates the
 * dictionary every builder writes to. Each refresh rebuilds the object under key 1 and swaps the
 * registered pop-up for a new one. CheckShowSignUp checks unlock, guide and opt-out state and
 * builds the object on demand. It then awaits the window and only after that logs the sign day and
 * sends the request.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;

using PhxhSDK;
using Framework;

using Gameplay.Net;
using Gameplay.PopUp;
using Gameplay.Guide;
using Gameplay.FunctionLock;
using System.Collections.Generic;
using cfg;

public class SignUpManager : Singlenton<SignUpManager>, IInitable
{
    /// <summary>是否不再显示每日签到</summary>
    public bool DoNotShowDailyAccumulate { set; get; }

    /// <summary>是否有需要展示的累计签到</summary>
    public bool NeedShowDailyAccumulate
    {
        get
        {
            // The cumulative object is kept under key 1 (false until one is built).
            if (_accumulateDic !=null)
            {
                SignObjAccumulate signUpObj;
                if (_accumulateDic.TryGetValue(1, out signUpObj) == true)
                {
                    return signUpObj.IsNeedToShow;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Holds at most one entry, key 1, which is the same object as _accumulateObj.
    /// </summary>
    private Dictionary<int, SignObjAccumulate> _accumulateDic;
    /// <summary>
    /// Pop-up added by the last refresh, kept so the next refresh can remove it first.
    /// </summary>
    private SignUp_PopUp signUp_PopUp;
    private SignObjAccumulate _accumulateObj;

    #region 生命周期

    public void Init()
    {
        _accumulateDic = new Dictionary<int, SignObjAccumulate>();

        EventManager.Instance.Register(EventManager.EventName.OnPartLogicRefresh, OnPartLogicRefresh);
    }

    public void Release()
    {
        EventManager.Instance.Unregister(EventManager.EventName.OnPartLogicRefresh, OnPartLogicRefresh);
    }

    #endregion


    #region 初始化构建

    private void _CreateSignObjs()
    {
        _CreateAccumulateObjs();
    }

    private void _CreateAccumulateObjs()
    {
        if (_accumulateDic.Count > 0)
            _accumulateDic.Clear();

        _CreateAccumulateObj();
    }

    /// <summary>
    /// The created object replaces _accumulateObj and is kept in _accumulateDic under key 1.
    /// </summary>
    private void _CreateAccumulateObj()
    {
        _accumulateObj = SignObjAccumulate.CreateObj();
        _accumulateDic[1] = _accumulateObj;
    }

    #endregion


    #region 功能逻辑

    public async UniTask<bool> CheckShowSignUp()
    {
        if (!IsShowSignUp()) return false;

        DebugUtil.LogP("--- 展示签到界面 --- ", "CheckShowSignUp");

        // The request below is sent only once the window has finished opening.
        await UI_DailyBonusController.Open();
        ReqAccumulateSignUp();

        return true;
    }

    public bool IsShowSignUp()
    {
        //函数入口检查
        if (!FunctionLockManager.Instance.IsUnlock(FunctionLockCfg.E_Function.SignInDaily))
            return false;
        //新手引导期间不弹
        if (GuideManager.Instance.IsGuiding)
            return false;

        if (DoNotShowDailyAccumulate)
            return false;

        // Before any refresh the object is built here on demand; this needs Init to have created
        // the dictionary.
        if (_accumulateObj == null)
            _CreateSignObjs();

        if (_accumulateObj != null && _accumulateObj.IsNeedToShow)
            return true;

        return false;
    }

    /// <summary>获取累计签到对象</summary>
    public SignObjAccumulate GetAccumulateSignObj()
    {
        return _accumulateObj;
    }

    #endregion

    #region 监听事件

    private void OnPartLogicRefresh()
    {
        _CreateAccumulateObjs();

        //重新创建累计签到弹窗
        if (signUp_PopUp != null)
            PopUpManager.Instance.RemovePopUp(signUp_PopUp);

        signUp_PopUp = new SignUp_PopUp();
        PopUpManager.Instance.AddPopUp(signUp_PopUp);
    }

    #endregion

    #region ====================================== req rsp ======================================

    /// <summary>请求累计签到</summary>
    public void ReqAccumulateSignUp()
    {
        // Reads the count before the request goes out, so the tracked day is the value held
        // locally at that moment; _accumulateObj must already exist, which IsShowSignUp ensures on
        // the CheckShowSignUp path.
        int signDay = _accumulateObj.AccumulateCount;
        BIManager.Instance.TrackEvent("daily_sign", "sign_day", signDay);
        NetHelper.ReqAccumulateSignUp();
    }
}
#endregion
