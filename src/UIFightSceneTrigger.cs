using UnityEngine;

/// <summary>Lets touches on a window's background node through to the fight scene below (the window's own buttons keep theirs).</summary>
public class UIFightSceneTrigger
{
    CanvasGroup _group;

    public UIFightSceneTrigger(UIWindow window, string path)
    {
        var node = window.transform.Find(path)?.gameObject;
        if (node == null) return;
        _group = node.GetComponentOrAdd<CanvasGroup>();
        _group.blocksRaycasts = false;
    }

    public void Release()
    {
        if (_group != null) _group.blocksRaycasts = true;
        _group = null;
    }
}
