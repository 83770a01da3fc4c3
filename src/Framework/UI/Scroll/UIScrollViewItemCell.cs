using UnityEngine;

/// <summary>A cell of a scroll list: its rect and its vertical place in the content.</summary>
public class UIScrollViewItemCell : MonoBehaviour
{
    public RectTransform rectTransform => transform as RectTransform;
    public float localPosY => transform.localPosition.y;
}
