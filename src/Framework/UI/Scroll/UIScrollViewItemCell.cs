using UnityEngine;

/// <summary>A cell of a scroll list: its rect and its vertical place in the content.</summary>
public class UIScrollViewItemCell : MonoBehaviour
{
    public RectTransform rectTransform => transform as RectTransform;
    public float localPosY
    {
        get => transform.localPosition.y;
        set => transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
    }
    public Vector2 size { get => rectTransform.sizeDelta; set => rectTransform.sizeDelta = value; }
}
