using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Helpers shared by the windows: localised text and node lookups.</summary>
public partial class CommonUtils
{
    /// <summary>The text for a key in the Localize table, formatted with args; a missing key gives the key.</summary>
    public static string GetLocalizeText(string key, params object[] args)
    {
        if (string.IsNullOrEmpty(key)) return key;
        var text = TableManager.Instance.Tables.Localize.GetOrDefault(key)?.Text ?? key;
        return args == null || args.Length == 0 ? text : string.Format(text, args);
    }

    public static GameObject GetGameObject(GameObject root, string path) => root == null ? null : root.transform.Find(path)?.gameObject;

    public static T GetComponent<T>(GameObject root, string path) where T : class
    {
        var go = string.IsNullOrEmpty(path) ? root : GetGameObject(root, path);
        return go == null ? null : go.GetComponent<T>();
    }

    public static void BindButton(Button button, Action onClick)
    {
        if (button == null) return;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => onClick?.Invoke());
    }
}

public static class LocalizeExtensions
{
    public static string GetLocalizeText(this string key, params object[] args) => CommonUtils.GetLocalizeText(key, args);
}
