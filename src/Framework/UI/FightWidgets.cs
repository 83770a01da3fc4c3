using System;
using System.Collections.Generic;
using System.Reflection;
using Cysharp.Threading.Tasks;
using Gameplay.Buff;
using Gameplay.Unit;
using GamePlay.UI.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>A button that also tells when a drag starts on it.</summary>
public class ButtonEx : Button, IBeginDragHandler
{
    Action<PointerEventData> _beginDrag;

    public void AddBeginDrag(Action<PointerEventData> action) => _beginDrag += action;

    public void OnBeginDrag(PointerEventData eventData) => _beginDrag?.Invoke(eventData);
}

/// <summary>
/// A widget under a window: on Awake its public fields of components and objects are bound to the
/// child nodes of the same name, then OnAwake runs.
/// </summary>
public abstract class UINode : MonoBehaviour
{
    void Awake()
    {
        foreach (var field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var node = _FindDeep(transform, field.Name);
            if (node == null) continue;
            if (field.FieldType == typeof(GameObject)) field.SetValue(this, node.gameObject);
            else if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(this, node.GetComponent(field.FieldType));
        }
        OnAwake();
    }

    static Transform _FindDeep(Transform root, string name)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            var child = root.GetChild(i);
            if (child.name == name) return child;
            var found = _FindDeep(child, name);
            if (found != null) return found;
        }
        return null;
    }

    public virtual void OnAwake() { }
    public virtual void SetData(object data) { }
    public virtual void OnUpdate() { }

    protected UniTask<T> LoadAssetAsync<T>(string path) where T : UnityEngine.Object => AssetManager.Instance.LoadAssetAsync<T>(path);
}

/// <summary>
/// The bar over a unit in the fight: the weapon circle (attack end, reload, raising the weapon),
/// the unit's states, and the lookups and assets of its view.
/// </summary>
public abstract class UIUnitStateBar : MonoBehaviour
{
    public Image Image_CircleBg;
    public Image Image_AttackInterval;
    public Image Image_Reloading;
    public Image Image_RasingWeapon;
    readonly List<string> _assets = new List<string>();

    protected T _GetComponent<T>(string path) where T : class => transform.Find(path)?.GetComponent<T>();
    protected GameObject _FindObj(string path) => transform.Find(path)?.gameObject;

    protected void BindButton(Button button, Action onClick) => CommonUtils.BindButton(button, onClick);

    protected UniTask<T> GetAssetAsync<T>(string path) where T : UnityEngine.Object
    {
        _assets.Add(path);
        return AssetManager.Instance.LoadAssetAsync<T>(path);
    }

    protected void ReleaseAssets()
    {
        foreach (var path in _assets) AssetManager.Instance.Unload(path);
        _assets.Clear();
    }

    public virtual void Init() { }
    public virtual void SetUid(uint uid) { }
    public virtual void AddState(BaseBuff buff) { }
    public virtual void RemoveState(BaseBuff buff) { }
    public virtual void UpdateCircle(GameUnit unit) { }
    public virtual void SetAttackedArrow(bool isShow) { }
}

/// <summary>A fighter's widget on the fight HUD (portrait, skill charge): the unit it shows, clicks on it, and its view's lookups.</summary>
public abstract class UIFightHeadBase : MonoBehaviour
{
    public GameUnit unit { get; private set; }
    public uint uid { get; private set; }
    readonly List<string> _assets = new List<string>();

    public virtual void SetData(GameUnit unit)
    {
        this.unit = unit;
        uid = unit.GetID();
    }

    public virtual void Refresh() { }
    public virtual void SetSelect(bool isSelect = false) { }
    public virtual void ClearClickBind() { }
    public virtual void AddClick<T>(Action<T> action, T param) { }

    protected virtual void OnRelease()
    {
        foreach (var path in _assets) AssetManager.Instance.Unload(path);
        _assets.Clear();
    }

    protected T _GetComponent<T>(string path) where T : class => transform.Find(path)?.GetComponent<T>();

    protected UniTask<T> LoadAssetAsync<T>(string path) where T : UnityEngine.Object
    {
        _assets.Add(path);
        return AssetManager.Instance.LoadAssetAsync<T>(path);
    }
}

/// <summary>The subtitle box: who speaks and what, while the voice plays.</summary>
public class UISubtitleBox
{
    public readonly GameObject GoRoot;
    readonly ModeType _mode;
    readonly TMP_Text _name, _content;
    public bool IsScaleShow { get; set; } = true;
    public string AudioKey { get; private set; }

    public UISubtitleBox(GameObject root, ModeType mode)
    {
        GoRoot = root;
        _mode = mode;
        _name = CommonUtils.GetComponent<TMP_Text>(root, "Text_Name");
        _content = CommonUtils.GetComponent<TMP_Text>(root, "Text_Content");
    }

    public UniTask RefreshAndOpenWithAudioKey(string speaker, string content, string audioKey)
    {
        if (GoRoot == null) return UniTask.CompletedTask;
        if (_name != null) _name.text = speaker;
        if (_content != null) _content.text = content;
        AudioKey = audioKey;
        GoRoot.SetActive(true);
        return UniTask.CompletedTask;
    }
}
