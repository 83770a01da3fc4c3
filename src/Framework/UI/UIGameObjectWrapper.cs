using System;
using UnityEngine;

/// <summary>
/// A part of a window built over one node of its view: finds the node's children by path and shows
/// or hides the node by its scale (the node stays active, so its layout keeps its place).
/// </summary>
public class UIGameObjectWrapper : IDisposable
{
    public GameObject GoRoot { get; private set; }

    public UIGameObjectWrapper(GameObject root, bool isShow = true)
    {
        GoRoot = root;
        IsScaleShow = isShow;
    }

    public bool IsScaleShow
    {
        get => GoRoot != null && GoRoot.transform.localScale != Vector3.zero;
        set => GoRoot.IsScaleShow(value);
    }

    public T GetComponent<T>(string path) where T : class => CommonUtils.GetComponent<T>(GoRoot, path);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool isDisposing) => GoRoot = null;
}

/// <summary>Shows and hides nodes the way the windows do.</summary>
public static class GameObjectEx
{
    /// <summary>Sets the node active only when it changes; a missing node is skipped.</summary>
    public static void SetActiveEx(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active) go.SetActive(active);
    }

    /// <summary>Shows the node at scale one or hides it at scale zero, keeping it active.</summary>
    public static void IsScaleShow(this GameObject go, bool show)
    {
        if (go != null) go.transform.localScale = show ? Vector3.one : Vector3.zero;
    }

    public static void BindButton(this UnityEngine.UI.Button button, Action onClick) => CommonUtils.BindButton(button, onClick);
}
