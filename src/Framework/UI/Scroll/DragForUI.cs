using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Reports the start and end of a drag on its object.</summary>
public class DragForUI : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public event Action<PointerEventData> OnDragStarted;
    public event Action<PointerEventData> OnDragCompleted;

    public void OnBeginDrag(PointerEventData eventData) => OnDragStarted?.Invoke(eventData);
    public void OnEndDrag(PointerEventData eventData) => OnDragCompleted?.Invoke(eventData);
}
