/*
 * Binds its components on init and does nothing else; UITipsManager opens it by name in
 * ShowClickShield and closes it in CloseClickShield or after the given delay.
 */
using RenterelSDK;
using UnityEngine;
using static Gameplay.TestColocated;

public class UIClickSheildController : UIWindow
{
    #region 生命周期相关

    // 因为这是每个窗口都有的函数，所以这里放的是生成的代码。而自定义的代码放在了 OnShow 里
    protected override void OnInit()
    {
        UIClickSheildBinder.GetComponents(this);
    }

    // 自定义 show。打开窗口的时候会调用
    protected override void OnShow(object data = null)
    {
    }

    protected override void OnRefresh(object data = null)
    {
    }
    #endregion
}
