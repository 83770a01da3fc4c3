using UnityEngine;

/// <summary>A child of an object by its path (null when missing), or a component on it.</summary>
public static class GameObjectPathEx
{
    public static GameObject GetGameObject(this GameObject go, string path) => go.transform.Find(path)?.gameObject;

    public static T GetComponent<T>(this GameObject go, string path) where T : class => go.GetGameObject(path)?.GetComponent<T>();
}
