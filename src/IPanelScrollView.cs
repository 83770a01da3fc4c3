/*
 * Wraps a PhxhScrollView for a vertical list that snaps to a selected index, keeping item cells
 * and forwarding count, size and update callbacks to the view. SetScrollRect must run first: it
 * caches the content, the viewport midpoint and hooks drag events. Starting a drag kills any
 * running ease; ending one, when self-aligning is on, eases back to the selected index in 0.1 s.
 * Index-to-position conversion uses the item center when centerAnchor is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IPanelScrollView
{

    public PhxhSDK.PhxhScrollView _scrollRect;
    public GameObject _scrollContent;
    public RectTransform ItemFullRectTrans { get => _itemFullRectTrans; }
    public RectTransform ItemRectTrans { get => _itemRectTrans; }

    protected bool canDrag = true;
    protected bool centerAnchor = false;
    protected bool Self_aligning = true;

    public Dictionary<int, UIScrollViewItemCell> _shownItemList = new Dictionary<int, UIScrollViewItemCell>();
    public List<UIScrollViewItemCell> _itemCells = new List<UIScrollViewItemCell>();
    protected RectTransform _itemFullRectTrans;
    protected RectTransform _itemRectTrans;
    protected ScrollEaseFitter easeFitter = new ScrollEaseFitter();
    protected ScrollingItemSizeFitter itemSizeFitter = new ScrollingItemSizeFitter();
    protected Vector2 ScrollViewPaddingSize = Vector2.zero;
    public Vector2 ScrollPaddingSize { get => ScrollViewPaddingSize; }

    /// <summary>
    /// Viewport midpoint in local Y, negative half the scroll rect height, e.g. -300 for a 600-high
    /// view; GetClosestIdx tests each cell's band against it.
    /// </summary>
    protected float _scrollMidPosY;
    protected int curSelectIndex;

    public virtual void SetScrollRect(PhxhSDK.PhxhScrollView scrollRect)
    {
        _scrollRect = scrollRect;
        _scrollContent = _scrollRect.content.gameObject;
        if (!canDrag)
        {
            _scrollContent.AddComponent<DragForUI>();
        }

        _scrollMidPosY = -_scrollRect.GetComponent<RectTransform>().rect.height * 0.5f;
        // Reuses a DragForUI already on the scroll rect, or adds one, before hooking the drag
        // handlers.
        var draggable = _scrollRect.GetComponent<DragForUI>();
        if (draggable == null)
        {
            draggable = _scrollRect.gameObject.AddComponent<DragForUI>();
        }

        draggable.OnDragStarted += OnDragStart;
        draggable.OnDragCompleted += OnDragEnd;
    }

    public virtual void Release()
    {
        _shownItemList.Clear();
        _itemCells.Clear();
    }

    /// <summary>
    /// Stores curIndex as the selection, then gives each cell a vertical band: normal height around
    /// its padded position plus the content offset, enlarged height for the selected cell, and the
    /// first top and last bottom pushed out by one enlarged height so positions past the ends still
    /// match the end cells. The last band containing the midpoint wins; if none does, curIndex
    /// stays.
    /// </summary>
    public int GetClosestIdx(int curIndex)
    {
        curSelectIndex = curIndex;
        var closestIdx = curSelectIndex;
        var normalSize = _itemRectTrans.rect.height;
        var enlargeSize = _itemFullRectTrans.rect.height;
        var offsetY = _scrollContent.GetComponent<RectTransform>().localPosition.y;
        for (var i = 0; i < _itemCells.Count; i++)
        {
            var rectPosY = _itemCells[i].localPosY - ScrollViewPaddingSize.y;
            // Example: offsetY 200, localPosY -500, no padding and normal height 100 give a band
            // from -250 down to -350, which contains a midpoint of -300.
            var top = offsetY + rectPosY + normalSize / 2;
            var bottom = top - normalSize;
            if (curSelectIndex == i)
            {
                top = offsetY + rectPosY + enlargeSize / 2;
                bottom = top - enlargeSize;
            }

            if (i == 0)
            {
                top += enlargeSize;
            }

            if (i == _itemCells.Count - 1)
            {
                bottom -= enlargeSize;
            }

            if (_scrollMidPosY < top && _scrollMidPosY > bottom)
            {
                closestIdx = i;
            }
        }

        // closestIdx starts as curIndex, so this catches a curIndex outside the cell list,
        // including any index when there are no cells, logging an error and returning it
        // unchanged.
        if (closestIdx < 0 || closestIdx >= _itemCells.Count)
        {
            DebugUtil.LogError("closest index out of range");
            return curIndex;
        }
        return closestIdx;
    }

    public void AddValueChangeListener(UnityAction<Vector2> action) => _scrollRect.onValueChanged.AddListener(action);
    public void SetItemCountFunc(Func<int> func) => _scrollRect.SetItemCountFunc(func);
    public void SetItemSizeFunc(Func<int, Vector2> func) => _scrollRect.SetItemSizeFunc(func);
    public void SetUpdateFunc(Action<int, RectTransform> action) => _scrollRect.SetUpdateFunc(action);

    public void UpdateData() => _scrollRect.UpdateData();

    /// <summary>
    /// Kills the running ease and refreshes data, then eases from the current normalized Y to the
    /// index's position over duration seconds.
    /// </summary>
    public void AnimScrollTo(int index, float duration = 0.1f, Action OnComplete = null)
    {
        curSelectIndex = index;
        easeFitter.DoKill();
        UpdateData();
        var norPos = centerAnchor ? _scrollRect.NormalizedPositionByCenter(curSelectIndex) : _scrollRect.NormalizedScrollPosition(curSelectIndex);
        easeFitter.DoScrollTo(_scrollRect, _scrollRect.normalizedPosition.y, norPos, duration, OnComplete);
    }

    public void ScrollTo(int index)
    {
        curSelectIndex = index;
        var norPos = centerAnchor ? _scrollRect.NormalizedPositionByCenter(curSelectIndex) : _scrollRect.NormalizedScrollPosition(curSelectIndex);
        _scrollRect.ScrollToNormalizedPostion(norPos);
        UpdateData();
    }

    /// <summary>
    /// Completes any running scale first, then scales one cell up and another down together; both
    /// indices must be valid in _itemCells.
    /// </summary>
    public void DoTwoItemScale(int magnifyIndex, int shrinkIndex, Vector2 magnifySize, Vector2 shrinkSize, float duration, Action OnValueChange,
        Action OnComplete = null)
    {
        var magnifyItem = _itemCells[magnifyIndex];
        var shrinkItem = _itemCells[shrinkIndex];
        itemSizeFitter.DoComplete();
        itemSizeFitter.DOScale(_scrollRect, magnifyItem, shrinkItem, magnifySize, shrinkSize, duration, OnValueChange, OnComplete);
    }

    protected void SetItemRectTrans(RectTransform itemRectTrans, RectTransform fullRectTrans)
    {
        _itemRectTrans = itemRectTrans;
        _itemFullRectTrans = fullRectTrans;
    }

    protected void SetPaddingSize(Vector2 v)
    {
        ScrollViewPaddingSize = v;
    }

    private void OnDragEnd(UnityEngine.EventSystems.PointerEventData data)
    {
        if (Self_aligning)
        {
            easeFitter.DoKill();
            var norPos = centerAnchor ? _scrollRect.NormalizedPositionByCenter(curSelectIndex) : _scrollRect.NormalizedScrollPosition(curSelectIndex);
            easeFitter.DoScrollTo(_scrollRect, _scrollRect.normalizedPosition.y, norPos, 0.1f);
        }
    }

    private void OnDragStart(UnityEngine.EventSystems.PointerEventData data)
    {
        easeFitter.DoKill();
    }
}
