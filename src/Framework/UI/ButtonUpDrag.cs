using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A button that can be dragged up out of its list: a drag that moves up calls the hooks (each with its param).</summary>
public class ButtonUpDrag : MonoBehaviour, IDragHandler
{
    readonly List<Action> _upDrags = new List<Action>();

    public void AddUpDrag(Action<int> onUpDrag, int param) => _upDrags.Add(() => onUpDrag(param));

    public void RemoveAll() => _upDrags.Clear();

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.delta.y <= 0) return;
        foreach (var upDrag in _upDrags.ToArray()) upDrag();
    }
}
