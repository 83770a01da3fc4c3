using UnityEngine;

/// <summary>Helpers for placing UI over the world.</summary>
public static class UIUtils
{
    /// <summary>The world point seen by the camera, in UI units of a screen of the size with its origin at the centre.</summary>
    public static Vector3 WorldToUIScreen(Vector3 worldPos, Camera camera, Vector2 size)
    {
        var vp = camera.WorldToViewportPoint(worldPos);
        return new Vector3((vp.x - 0.5f) * size.x, (vp.y - 0.5f) * size.y, 0);
    }
}
