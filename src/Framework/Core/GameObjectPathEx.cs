using UnityEngine;

/// <summary>A child of an object by its path (null when missing), or a component on it (CommonUtils' lookups as extensions).</summary>
public static class GameObjectPathEx
{
    public static GameObject GetGameObject(this GameObject go, string path) => CommonUtils.GetGameObject(go, path);

    public static T GetComponent<T>(this GameObject go, string path) where T : class => CommonUtils.GetComponent<T>(go, path);
}

public static class GameObjectComponentEx
{
    public static T GetComponentOrAdd<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
}
