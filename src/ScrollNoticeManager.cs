/*
 * Queues scrolling notices and opens one notice window at a time. AddNotice enqueues each notice
 * NotificationLoopCount times. ShowNotice dequeues one, sets isShow and opens the window.
 * ShowFinished clears isShow and shows the next one after a one-second delay. ShowFinished must be
 * called when a notice ends, or isShow stays true and nothing more appears. SetAllowNotice(false)
 * blocks new windows but keeps the queue.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework;
using PhxhSDK;

//滚动提示管理
public class ScrollNoticeManager : Singlenton<ScrollNoticeManager>
{
    private bool allowNotice = true;//是否允许提示
    private Queue<string> receives = new Queue<string>();//可用提示队列
    private bool isShow;//是否正在显示
    
    //展示公告
    void ShowNotice()
    {
        //防止终止后继续弹出公告
        if (receives.Count > 0 && allowNotice && !isShow)
        {
            //取一个提示
            string nt = receives.Dequeue();
            isShow = true;
            DebugUtil.Log($"展示滚动公告：{nt}");

            //打开滚动公告
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UIScrollNotice, nt).Forget();
        }
    }

    /// <summary>
    /// 滚动公告显示完毕（逻辑冷却方法）
    /// </summary>
    private async void Cooldown()
    {
        // This delay is the gap between two notices.
        await UniTask.Delay(1000);
        ShowNotice();
    }
    
    //设置允许滚动
    public void SetAllowNotice(bool allow)
    {
        allowNotice = allow;
        if (allowNotice)
        {
            ShowNotice();
        }
    }

    /// <summary>
    /// 增加滚动公告
    /// </summary>
    /// <param name="notice">滚动的公告</param>
    public void AddNotice(string notice)
    {
        // With a count of 3 one notice is queued three times and shown three times in a row; a
        // count of 0 or less queues nothing.
        for (int i = 0; i < TableManager.Instance.Tables.GlobalConfig.NotificationLoopCount; i++)
            receives.Enqueue(notice);
        DebugUtil.Log($"增加滚动公告：{notice}");
        if (!isShow && allowNotice)
        {
            ShowNotice();
        }
    }

    /// <summary>
    /// 滚动公告显示完毕
    /// </summary>
    public void ShowFinished()
    {
        isShow = false;
        // Cooldown is not awaited, so this returns before the next notice opens.
        Cooldown();
    }

    /// <summary>
    /// 清除所有公告
    /// </summary>
    public void ClearNotice()
    {
        receives.Clear();
    }
}
