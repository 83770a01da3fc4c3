/*
 * Eases a PhxhScrollView's normalized vertical position from a start to a target value in a
 * UniTask loop that steps once per frame. Each DoScrollTo cancels the previous run through its
 * CancellationTokenSource, so only the newest ease drives the view. DoKill stops it without the
 * callback, while DoComplete fires the callback and jumps to the target at once.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using PhxhSDK;
using UnityEngine;

public class ScrollEaseFitter
{
    private CancellationTokenSource cts;
    private float target;
    private System.Action completedCallback;

    private PhxhScrollView scrollingRt = null;

    public void DoScrollTo(PhxhScrollView scrollRect, float startPosY, float targetPosY, float duration, System.Action OnCompleted = null)
    {
        if (cts != null)
        {
            cts.Cancel();
        }

        cts = new CancellationTokenSource();
        target = targetPosY;
        completedCallback = OnCompleted;
        VerticalScrollToAsync(scrollRect, startPosY, targetPosY, duration, cts.Token).Forget();
    }

    private async UniTask VerticalScrollToAsync(PhxhScrollView scrollRect, float startPosY, float targetPosY, float duration, CancellationToken token)
    {
        var time = 0f;
        scrollingRt = scrollRect;
        while (time < duration)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            time += Time.deltaTime;
            // Mathf.Lerp clamps t to 1, and the exact target is set again after the loop; e.g.
            // duration 0.1 with 0.04 s frames gives t 0.4, 0.8, 1.2.
            var t = time / duration;
            var pos = Mathf.Lerp(startPosY, targetPosY, t);
            scrollingRt.ScrollToNormalizedPostion(pos);
            await UniTask.Yield();
        }

        if (token.IsCancellationRequested)
        {
            return;
        }

        scrollingRt.ScrollToNormalizedPostion(targetPosY);
        completedCallback?.Invoke();
        scrollingRt = null;
        completedCallback = null;
    }

    public void DoKill()
    {
        if (cts != null)
        {
            cts.Cancel();
            scrollingRt = null;
            completedCallback = null;
        }
    }

    public void DoComplete()
    {
        // Acts only while an ease is running; scrollingRt is null before the first ease and after
        // one finishes or is killed.
        if (scrollingRt != null)
        {
            cts.Cancel();
            completedCallback?.Invoke();
            scrollingRt.ScrollToNormalizedPostion(target);
            scrollingRt = null;
            completedCallback = null;
        }
    }
}
