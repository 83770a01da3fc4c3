using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;
using RenterelSDK;
using Gameplay.Level;

// ReSharper disable once CheckNamespace

public class UI_CountDownTipController : UIWindow
{
    #region 脚本工具生成的代码

    public TMP_Text Text_TickTime;


    public static async UniTask<UIWindow> Open()
    {
        return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(UINameConst.UI_CountDownTip);
    }
    
    protected override void OnInit()
    {
        UI_CountDownTipBinder.GetComponents(this);
    }

    protected override void OnShow(object data = null)
    {
        _Refresh();
    }

    protected override void OnRefresh(object data = null)
    {
    }

    protected override void OnHide()
    {
    }

    protected override void OnUpdate(float dt)
    {
        var lv = Singlenton<LevelManager>.Instance.CurrentLevel;
        if (lv == null) return;
       // 任务应该达到的时间
       var p = new System.Collections.Generic.List<float>();
       // The first numeric argument of the success condition is taken as the number of seconds to
       // reach; a condition with no arguments leaves the text as it is.
       Singlenton<Framework.Condition.ConditionManager>.Instance.GetConditionStringArgs(lv.SuccessTask.TaskCondition, ref p);
       if (p.Count == 0) return;
       var second = p[0];
       var defenceTime = lv.defenseTime * 1f;
       // For example 60 seconds required and 45.7 defended leaves 14.3, shown as 14 because the
       // cast truncates.
       var remainTime = second - defenceTime;
       // At zero or below the last value stays on screen and is not updated further.
       if (remainTime > 0.01)
       {
           Text_TickTime.text = ((int)remainTime).ToString();
       }
    }

    void _Refresh()
    {
         Text_TickTime.gameObject.SetActiveEx(true);
    }
    #endregion
}
