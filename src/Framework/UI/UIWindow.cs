/*
 * Gives every window the same lifecycle and helpers. UIManager calls Create, which runs
 * OnBeforeInit, AutoBindField and OnInit in that order and marks the window created. ShowWindow
 * and CloseWindow then move the window between shown and hidden, and each reports back to
 * UIManager. The _isShow and _created flags guard the hooks, so OnHide runs only for a shown
 * window and OnRelease at most once per creation. Subclasses override the empty virtual hooks and
 * bind buttons through the BindButton overloads, and every overload ends in the one that takes a
 * Button and an Action.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using RenterelSDK;

/// <summary>
/// CloseWindow treats every value but Normal alike: Destroy and DestroyGameObject both release the
/// window and destroy its object, while Normal only hides it.
/// </summary>
public enum UIWindowCloseType { Normal, Destroy, DestroyGameObject }

/// <summary>
/// A window: a controller over a view instantiated by UIManager. The manager calls OnBeforeInit,
/// AutoBindField and OnInit once, then the show steps (OnBeforeShow, OnShow, OnAfterShow) each time it is shown,
/// OnUpdate each frame while shown, OnHide when closed and OnRelease when destroyed.
/// </summary>
public class UIWindow
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject != null ? gameObject.transform : null;
    public string WindowName { get; internal set; }
    public bool IsShowAnim { get; set; }
    GraphicRaycasterManager _raycaster;
    /// <summary>
    /// Built on first access and then kept; while gameObject is null it returns null and builds
    /// nothing.
    /// </summary>
    protected GraphicRaycasterManager GraphicRaycasterManager => gameObject == null ? null : _raycaster ??= new GraphicRaycasterManager(gameObject);
    protected bool _isShow;
    /// <summary>
    /// Set by Create only after OnInit returns and cleared by a destroying close, so OnRelease
    /// cannot run twice for one creation.
    /// </summary>
    bool _created;

    public bool IsShow() => _isShow;
    public bool IsHide() => !_isShow;
    public bool IsCreated() => _created;

    /// <summary>
    /// OnBeforeInit gets the data before any field is bound, and OnInit runs after AutoBindField,
    /// so bound fields are usable there. If a hook throws, _created stays false.
    /// </summary>
    internal void Create(object data)
    {
        OnBeforeInit(data);
        AutoBindField();
        OnInit();
        _created = true;
    }

    protected virtual void OnBeforeInit(object data = null) { }
    protected virtual void OnInit() { }
    protected virtual void AutoBindField() { }
    /// <summary>
    /// Returning false cancels the show before the object is activated or the manager is told.
    /// </summary>
    protected virtual bool OnBeforeShow(object data) => true;
    protected virtual void OnShow(object data = null) { }
    protected virtual void OnShowWindow(object data = null) { }
    protected virtual void OnReloadWindow(object data = null) { }
    protected virtual void OnAfterShow(object data) { }
    protected virtual void OnRefresh(object data = null) { }
    protected virtual void OnUpdate(float dt) { }
    protected virtual void OnHide() { }
    protected virtual void OnHideWindow() { }
    protected virtual void OnPause() { }
    protected virtual void OnResume() { }
    protected virtual void OnRelease() { }
    protected virtual void OnCloseClick() => CloseWindow();
    protected virtual UniTask<bool> OnBack() => UniTask.FromResult(true);
    /// <summary>
    /// Forwards to the protected overload without its data; the default answers true.
    /// </summary>
    public virtual UniTask<bool> OnBack(object data = null) => OnBack();

    /// <summary>
    /// A hidden window gets no OnUpdate even when the manager keeps calling Update.
    /// </summary>
    internal void Update(float dt) { if (_isShow) OnUpdate(dt); }
    internal void Pause() => OnPause();
    internal void Resume() => OnResume();

    /// <summary>Shows the window; a window already shown gets OnRefresh and OnReloadWindow with the new data.</summary>
    public void ShowWindow(object data = null)
    {
        // A window with no view object cannot be shown.
        if (gameObject == null) return;
        // A second show skips OnBeforeShow and the show hooks; only the refresh hooks get the new
        // data.
        if (_isShow) { OnRefresh(data); OnReloadWindow(data); return; }
        if (!OnBeforeShow(data)) return;
        gameObject.SetActive(true);
        // Set before the manager is told and before OnShow runs, so a close made from inside a
        // show hook finds the window shown and hides it.
        _isShow = true;
        UIManager.Instance.OnWindowShown(this);
        OnShow(data);
        OnShowWindow(data);
        OnAfterShow(data);
    }

    /// <summary>Hides the window; with destroy, releases it and destroys its objects.</summary>
    public void CloseWindow(bool destroy = true) => CloseWindow(destroy ? UIWindowCloseType.Destroy : UIWindowCloseType.Normal);

    public void CloseWindow(UIWindowCloseType closeType, int delayMs = 0, bool playAnim = false)
    {
        // Hiding and releasing are separate steps: a Normal close of a shown window only hides it,
        // and a destroying close of a window already hidden but still created still releases it.
        if (_isShow)
        {
            // Cleared before the hide hooks, so a CloseWindow call made from inside them does not
            // hide the window a second time.
            _isShow = false;
            OnHide();
            OnHideWindow();
            if (gameObject != null) gameObject.SetActive(false);
        }
        if (closeType != UIWindowCloseType.Normal && _created)
        {
            // Cleared before OnRelease, so a close made from inside OnRelease does not release
            // again.
            _created = false;
            OnRelease();
            if (gameObject != null) UnityEngine.Object.Destroy(gameObject);
        }
        // The manager is told even when nothing changed, for example on a Normal close of a window
        // already hidden.
        UIManager.Instance.OnWindowClosed(this, closeType != UIWindowCloseType.Normal);
    }

    public T GetComponent<T>(string path) where T : class => CommonUtils.GetComponent<T>(gameObject, path);

    public GameObject FindObj(string path) => CommonUtils.GetGameObject(gameObject, path);

    public void BindButton(Button button, Action onClick, bool playSound = true)
    {
        if (button == null) return;
        // Every earlier listener is dropped, so binding a button again replaces its handler rather
        // than adding a second one.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (playSound) AudioManager.Instance.PlayAudio("SE_ui_common_click", EAudioType.UIAudio);
            onClick?.Invoke();
        });
    }

    public void BindButton(string path, Action onClick, bool playSound = true) => BindButton(GetComponent<Button>(path), onClick, playSound);
    /// <summary>A button of a list: the click passes the item's index.</summary>
    public void BindButton(Button button, Action<int> onClick, int index) => BindButton(button, () => onClick?.Invoke(index));
    /// <summary>
    /// The param is captured when the button is bound, not when it is clicked.
    /// </summary>
    public void BindButton<T>(Button button, Action<T> onClick, T param) => BindButton(button, () => onClick?.Invoke(param));
    /// <summary>
    /// A null go, or one without a Button, makes the inner call return without binding anything.
    /// </summary>
    public void BindButton(GameObject go, Action<GameObject> onClick, GameObject param) => BindButton(go?.GetComponent<Button>(), () => onClick?.Invoke(param));
    /// <summary>A click on the window's background (its root) runs onClose.</summary>
    protected void AddBgClose(Action onClose) => BindButton(gameObject.GetComponent<Button>() ?? gameObject.AddComponent<Button>(), onClose, false);

    protected UniTask<T> LoadAssetAsync<T>(string path) where T : UnityEngine.Object => AssetManager.Instance.LoadAssetAsync<T>(path);
    protected T GetPreLoadResult<T>(string path) where T : UnityEngine.Object => AssetManager.Instance.GetPreLoadResult<T>(path);
}
