/*
 * Tracks login state: OnLoginOK sets the logged-in flag and, when the counter read for
 * CounterKeyValue.First is zero, saves guide progress step 1 for the novice process. OnLogout
 * clears the flag. AutoLogin starts true, and nothing in this class changes it.
 */
using Framework.Network;
using NORSANIX;
using Gameplay.Net;
using Google.Protobuf.Collections;
using UnityEngine;
using PhxhSDK;

public class LoginController : Singlenton<LoginController>
{
    //登陆成功过,自动登陆开关
    bool autoLogin = true;
    public bool AutoLogin
    {
        get
        {
            return autoLogin;
        }
    }
    

    //登陆状态标识
    private bool isLogin = false;
    public bool IsLogin
    {
        get
        {
            return isLogin;
        }
    }

    public LoginController()
    {
        autoLogin = true;
        isLogin = false;
    }

    public void OnLogout()
    {
        isLogin = false;
    }

    public void OnLoginOK()
    {
        isLogin = true;

        //导视进度
        var tutorialCount = Actor.Instance.Logic.GetCount((uint)CounterKeyValue.First);
        if (tutorialCount == 0)
        {
            NetHelper.SaveGuideProgress(LogicID.NoviceProcessId, 1);
        }

    }
}
