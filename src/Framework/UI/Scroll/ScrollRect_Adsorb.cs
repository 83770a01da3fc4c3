using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Snaps a vertical scroll list to its entries: SnapToIndex scrolls entry i (0 at the top) into
/// place, and IndexChange reports the entry the list settles nearest when it is scrolled.
/// </summary>
public class ScrollRect_Adsorb : MonoBehaviour
{
    public event Action<int> IndexChange;
    ScrollRect _scroll;
    int _index = -1;

    ScrollRect Scroll
    {
        get
        {
            if (_scroll == null)
            {
                _scroll = GetComponent<ScrollRect>();
                _scroll.onValueChanged.AddListener(_OnScroll);
            }
            return _scroll;
        }
    }

    int LastIndex
    {
        get
        {
            int count = 0;
            foreach (Transform child in Scroll.content) if (child.gameObject.activeSelf) count++;
            return Math.Max(0, count - 1);
        }
    }

    public void SnapToIndex(int index)
    {
        int last = LastIndex;
        _index = Math.Clamp(index, 0, last);
        Scroll.verticalNormalizedPosition = last == 0 ? 1f : 1f - (float)_index / last;
    }

    void _OnScroll(Vector2 position)
    {
        int index = Mathf.RoundToInt((1f - position.y) * LastIndex);
        if (index == _index) return;
        _index = index;
        IndexChange?.Invoke(index);
    }
}
