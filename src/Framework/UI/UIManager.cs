using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

public enum ECanvasRoot { WindowCommon, Middle, Popup }
public enum UICanvasLayer { Layer1, Layer2, Layer3, Layer4, Layer5 }

/// <summary>
/// Opens windows by name: loads the view, builds the controller that the table below names for
/// it, and keeps the open windows in a stack for Back. Sends UIWindowOpen and UIWindowClose with
/// the window's name.
/// </summary>
public class UIManager : Singlenton<UIManager>, IUpdatable
{
    // Window name to controller class. Several names differ from their class.
    static readonly Dictionary<string, Type> Windows = new Dictionary<string, Type>
    {
        [UINameConst.UIAirView] = typeof(UIAirViewController),
        [UINameConst.UIClickSheild] = typeof(UIClickSheildController),
        [UINameConst.UINoticeOne] = typeof(UINoticeOneController),
        [UINameConst.UINoticeTwo] = typeof(UINoticeTwoController),
        [UINameConst.UI_CommonRule] = typeof(UI_CommonRuleController),
        [UINameConst.UI_StartGameInterface] = typeof(UI_StartGameInterfaceController),
    };

    readonly Dictionary<string, UIWindow> _loaded = new Dictionary<string, UIWindow>();
    readonly List<UIWindow> _stack = new List<UIWindow>();
    readonly Dictionary<ECanvasRoot, Transform> _roots = new Dictionary<ECanvasRoot, Transform>();
    public bool disableUILogic;
    public Vector2 Size => new Vector2(Screen.width, Screen.height);

    Transform Root(ECanvasRoot root)
    {
        if (_roots.TryGetValue(root, out var t) && t != null) return t;
        var go = new GameObject("UIRoot_" + root, typeof(RectTransform), typeof(Canvas));
        return _roots[root] = go.transform;
    }

    public async UniTask<UIWindow> CreateAndOpenWindow(string name, object data = null, ECanvasRoot root = ECanvasRoot.WindowCommon)
    {
        if (!_loaded.TryGetValue(name, out var window))
        {
            if (!Windows.TryGetValue(name, out var type)) { DebugUtil.LogError("UIManager: no window named {0}", name); return null; }
            var view = await AssetManager.Instance.LoadAssetAsync<GameObject>("UI/" + name);
            if (view == null) { DebugUtil.LogError("UIManager: no view for {0}", name); return null; }
            window = (UIWindow)Activator.CreateInstance(type);
            window.WindowName = name;
            window.gameObject = UnityEngine.Object.Instantiate(view, Root(root));
            window.gameObject.name = name;
            window.gameObject.SetActive(false);
            _loaded[name] = window;
            window.Create(data);
        }
        window.ShowWindow(data);
        return window;
    }

    internal void OnWindowShown(UIWindow window)
    {
        if (_stack.Count > 0) _stack[_stack.Count - 1].Pause();
        _stack.Remove(window);
        _stack.Add(window);
        EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, window.WindowName);
    }

    internal void OnWindowClosed(UIWindow window, bool destroyed)
    {
        bool wasTop = _stack.Count > 0 && _stack[_stack.Count - 1] == window;
        if (!_stack.Remove(window) && !destroyed) return;
        if (destroyed) _loaded.Remove(window.WindowName);
        if (wasTop && _stack.Count > 0) _stack[_stack.Count - 1].Resume();
        EventManager.Instance.Send(EventManager.EventName.UIWindowClose, window.WindowName);
    }

    /// <summary>The top window decides in OnBack whether Back closes it.</summary>
    public async UniTask Back()
    {
        if (_stack.Count == 0) return;
        var top = _stack[_stack.Count - 1];
        if (await top.OnBack()) top.CloseWindow();
    }

    public UIWindow GetLoadedWindowByPath(string name) => _loaded.TryGetValue(name, out var w) ? w : null;
    public bool CheckWindowCreated(string name) => _loaded.ContainsKey(name);
    public IEnumerable<UIWindow> OpenWindows => _stack;

    public void CloseWindow(string name, bool destroy = true) => GetLoadedWindowByPath(name)?.CloseWindow(destroy);

    public void Update(float deltaTime)
    {
        if (disableUILogic) return;
        foreach (var w in _stack.ToList()) w.Update(deltaTime);
    }
}

/// <summary>Orders popups into layers: a window registered to a higher layer is drawn above the lower ones.</summary>
public class UICanvasLayerManager : Singlenton<UICanvasLayerManager>
{
    public void RegisterWindow(UIWindow window, UICanvasLayer layer)
    {
        if (window?.gameObject == null) return;
        var canvas = window.gameObject.GetComponent<Canvas>() ?? window.gameObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = ((int)layer + 1) * 100;
    }
}
