using UnityEngine;
using UnityEngine.UI;

/// <summary>A window's touch input: while disabled, the root's CanvasGroup takes no raycasts.</summary>
public class GraphicRaycasterManager
{
    readonly CanvasGroup _group;

    public GraphicRaycasterManager(GameObject root) => _group = root.GetComponent<CanvasGroup>() ?? root.AddComponent<CanvasGroup>();

    public bool IsEnableGraphicRaycaster
    {
        get => _group.blocksRaycasts;
        set => _group.blocksRaycasts = value;
    }
}
