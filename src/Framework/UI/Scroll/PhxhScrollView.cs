using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PhxhSDK
{
    /// <summary>
    /// A scroll view that fills its content with one item per index: the content's first child is
    /// the item template (hidden once the view is filled as a list), copies of it are stacked along the scroll axis, and the
    /// update callback fills each shown item. Items beyond the count are hidden, not destroyed.
    /// </summary>
    public class PhxhScrollView : ScrollRect
    {
        GameObject _template;
        readonly List<RectTransform> _items = new List<RectTransform>();
        Action<int, RectTransform> _update;
        Func<int> _count;
        Func<int, Vector2> _size;
        Action<GameObject> _onCreate;

        public void SetUpdateFunc(Action<int, RectTransform> update) => _update = update;
        public void SetItemCountFunc(Func<int> count) => _count = count;
        public void SetItemSizeFunc(Func<int, Vector2> size) => _size = size;

        /// <summary>Runs on every item made so far and on each one made later (e.g. to bind its buttons once).</summary>
        public void SetButton(Action<GameObject> onCreate)
        {
            _onCreate = onCreate;
            foreach (var item in _items) onCreate?.Invoke(item.gameObject);
        }

        GameObject Template()
        {
            if (_template == null && content != null && content.childCount > 0)
            {
                _template = content.GetChild(0).gameObject;
                _template.SetActive(false);
            }
            return _template;
        }

        Vector2 Size(int index) => _size?.Invoke(index) ?? (_template != null ? ((RectTransform)_template.transform).sizeDelta : Vector2.zero);

        float Offset(int index)
        {
            float offset = 0;
            for (int i = 0; i < index; i++) offset += vertical ? Size(i).y : Size(i).x;
            return offset;
        }

        /// <summary>Makes the items the count asks for, lays them out and calls the update callback on each.</summary>
        public void UpdateData(bool resetPos = false)
        {
            int count = _count?.Invoke() ?? 0;
            var parent = content != null ? content : (RectTransform)transform;
            var template = Template();
            while (_items.Count < count)
            {
                var go = template != null ? Instantiate(template, parent) : new GameObject("Item", typeof(RectTransform));
                go.transform.SetParent(parent, false);
                _items.Add((RectTransform)go.transform);
                _onCreate?.Invoke(go);
            }
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].gameObject.SetActive(i < count);
                if (i >= count) continue;
                float offset = Offset(i);
                _items[i].localPosition = vertical ? new Vector3(0, -offset, 0) : new Vector3(offset, 0, 0);
                _update?.Invoke(i, _items[i]);
            }
            float total = Offset(count);
            if (content != null) content.sizeDelta = vertical ? new Vector2(content.sizeDelta.x, total) : new Vector2(total, content.sizeDelta.y);
            if (resetPos) normalizedPosition = new Vector2(0, 1);
        }

        float ViewHeight => ((RectTransform)transform).rect.height;

        // Vertical position 1 is the top: an offset from the top of the content maps onto the
        // scrollable height (content height less the view height).
        float Normalized(float offsetFromTop)
        {
            float scrollable = Offset(_count?.Invoke() ?? 0) - ViewHeight;
            return scrollable <= 0 ? 1 : Mathf.Clamp01(1 - offsetFromTop / scrollable);
        }

        /// <summary>The vertical position that puts the item's top at the view's top.</summary>
        public float NormalizedScrollPosition(int index) => Normalized(Offset(index));

        /// <summary>The vertical position that puts the item's centre at the view's centre.</summary>
        public float NormalizedPositionByCenter(int index) => Normalized(Offset(index) + Size(index).y / 2 - ViewHeight / 2);

        public void ScrollToNormalizedPostion(float y) => verticalNormalizedPosition = y;
    }

    /// <summary>The scroll view variant some windows name; it behaves as PhxhScrollView.</summary>
    public class PhxhScrollViewEx : PhxhScrollView { }
}

namespace RenterelSDK
{
    /// <summary>The RenterelSDK spelling of PhxhScrollView.</summary>
    public class RenterelScrollView : PhxhSDK.PhxhScrollView { }
}
