/*
 * Sets a layer over a node's subtree, skipping named subtrees, and picks random items from a list.
 * SetLayerEx passes null as the excepted name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Layers over a node's tree.</summary>
public static class GameObjectExtensions
{
    public static void SetLayerEx(this GameObject go, int layer, bool includeChildren = true) => SetLayerExceptObj(go, layer, includeChildren, null);

    /// <summary>Sets the layer, leaving out the subtrees of nodes with the excepted name.</summary>
    public static void SetLayerExceptObj(this GameObject go, int layer, bool includeChildren, string exceptName)
    {
        // A node named exceptName is skipped along with its whole subtree, because the recursion
        // stops before reaching its children.
        if (go == null || go.name == exceptName) return;
        go.layer = layer;
        if (!includeChildren) return;
        foreach (Transform child in go.transform) SetLayerExceptObj(child.gameObject, layer, true, exceptName);
    }
}

public static class ListExtensions
{
    /// <summary>
    /// Integer Random.Range excludes the upper bound, so the index stays below Count. An empty list
    /// throws.
    /// </summary>
    public static T GetRandomItem<T>(this List<T> list) => list[Random.Range(0, list.Count)];

    /// <summary>count different items picked at random.</summary>
    public static List<T> GetRandomItems<T>(this List<T> list, int count)
    {
        // Picking from a copy leaves the caller's list unchanged. Removing each pick means no
        // position is chosen twice. A count larger than the list returns every item.
        var pool = new List<T>(list);
        var result = new List<T>();
        for (int i = 0; i < count && pool.Count > 0; i++)
        {
            int index = Random.Range(0, pool.Count);
            result.Add(pool[index]);
            pool.RemoveAt(index);
        }
        return result;
    }
}
