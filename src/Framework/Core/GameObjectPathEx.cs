using UnityEngine;

public static class GameObjectPathEx
{
    /// <summary>The component of the node at path under go (null when the node is missing).</summary>
    public static T GetComponent<T>(this GameObject go, string path) where T : class => go.transform.Find(path)?.gameObject.GetComponent<T>();
}

public static class GameObjectComponentEx
{
    public static T GetComponentOrAdd<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
}
