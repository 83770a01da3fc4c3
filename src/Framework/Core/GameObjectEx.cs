using UnityEngine;

public static class GameObjectEx
{
    /// <summary>SetActive that skips a missing node and a node already in that state.</summary>
    public static void SetActiveEx(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active) go.SetActive(active);
    }
}
