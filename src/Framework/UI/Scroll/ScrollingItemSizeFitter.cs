/*
 * DOScale first finishes any running resize, then records both cells' start sizes and stores a
 * finish action that sets the exact target sizes and fires both callbacks. Run then lerps each
 * frame by elapsed time over duration and calls DoComplete when time runs out. DoComplete cancels
 * the token and runs the stored finish once.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using PhxhSDK;
using UnityEngine;

/// <summary>
/// Resizes two cells of a scroll list at once, one growing and one shrinking, one step per frame
/// over a duration; DoComplete jumps the running resize to its end.
/// </summary>
public class ScrollingItemSizeFitter
{
    CancellationTokenSource _cts;
    Action _finish;

    public void DOScale(PhxhScrollView scrollRect, UIScrollViewItemCell magnifyItem, UIScrollViewItemCell shrinkItem, Vector2 magnifySize, Vector2 shrinkSize,
        float duration, Action OnValueChange, Action OnComplete = null)
    {
        // The old resize must reach its end sizes before the new start sizes are read.
        DoComplete();
        RectTransform grow = magnifyItem.rectTransform, shrink = shrinkItem.rectTransform;
        Vector2 growFrom = grow.sizeDelta, shrinkFrom = shrink.sizeDelta;
        _cts = new CancellationTokenSource();
        _finish = () =>
        {
            grow.sizeDelta = magnifySize;
            shrink.sizeDelta = shrinkSize;
            OnValueChange?.Invoke();
            OnComplete?.Invoke();
        };
        Run(t =>
        {
            grow.sizeDelta = Vector3.Lerp(growFrom, magnifySize, t);
            shrink.sizeDelta = Vector3.Lerp(shrinkFrom, shrinkSize, t);
            OnValueChange?.Invoke();
        }, duration, _cts.Token).Forget();
    }

    async UniTaskVoid Run(Action<float> step, float duration, CancellationToken token)
    {
        // With duration 0 the loop never runs and the targets are set at once; with 0.5 s and 0.1
        // s frames, t goes 0, 0.2 … 0.8 and finish sets 1.
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            step(time / duration);
            await UniTask.Yield();
            // Checked after the yield, so a DoComplete during the wait stops this loop before it
            // overwrites the final sizes.
            if (token.IsCancellationRequested) return;
        }
        DoComplete();
    }

    public void DoComplete()
    {
        if (_cts == null) return;
        _cts.Cancel();
        _cts = null;
        // Both fields are cleared before finish runs, so a callback that starts a new DOScale
        // finds nothing left to complete.
        var finish = _finish;
        _finish = null;
        finish?.Invoke();
    }
}
