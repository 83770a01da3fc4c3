// Stand-in for Unity's UI packages as the client calls them: UnityEngine.Events (UnityEvent),
// UnityEngine.EventSystems (pointer data and handlers), UnityEngine.UI widgets, TMPro texts and
// input fields, and the few scene components (Canvas, CanvasGroup, Camera, Animator, audio).
// Widgets hold their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() => listeners.Clear();
        protected void Fire(params object[] args) { foreach (var l in listeners.ToArray()) l.DynamicInvoke(args); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (UnityAction l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public Type type { get; set; }
        /// <summary>
        /// Does nothing in this stub, whereas Unity resizes the RectTransform to the sprite's own
        /// pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// This stub checks only the component's own flags, whereas Unity also ignores clicks made
        /// with any button but the left one and clicks on a Selectable that a parent CanvasGroup
        /// has made non-interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool _isOn;
        ToggleGroup _group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group
        {
            get => _group;
            set { _group?.toggles.Remove(this); _group = value; value?.toggles.Add(this); if (_isOn) value?.NotifyOn(this); }
        }
        public bool isOn { get => _isOn; set => Set(value, true); }
        void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            if (!value && _group != null && !_group.allowSwitchOff && _group.toggles.Find(t => t != this && t._isOn) == null) return;
            _isOn = value;
            if (value) _group?.NotifyOn(this);
            if (notify) onValueChanged.Invoke(value);
        }
        public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        internal void NotifyOn(Toggle on) { foreach (var t in toggles.ToArray()) if (t != on) t.isOn = false; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => _value;
            set { var v = Mathf.Clamp(value, minValue, maxValue); if (v == _value) return; _value = v; onValueChanged.Invoke(v); }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 _position = new Vector2(0, 1);
        RectTransform _content, _viewport;
        // Unset references fall back to the nodes of Unity's default scroll view.
        public RectTransform content { get => _content ?? transform.Find("Viewport/Content") as RectTransform; set => _content = value; }
        public RectTransform viewport { get => _viewport ?? transform.Find("Viewport") as RectTransform; set => _viewport = value; }
        public bool vertical { get; set; } = true;
        public bool horizontal { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        /// <summary>
        /// This stub raises onValueChanged at once, even when the position is the same, and moves
        /// no content, whereas Unity moves the content and reports a change from its LateUpdate
        /// only when the position has moved.
        /// </summary>
        public Vector2 normalizedPosition { get => _position; set { _position = value; onValueChanged.Invoke(value); } }
        public float verticalNormalizedPosition { get => _position.y; set => normalizedPosition = new Vector2(_position.x, value); }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string _text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnChangeEvent onEndEdit { get; set; } = new OnChangeEvent();
        public bool isFocused { get; set; }
        public string text { get => _text; set { if (_text == value) return; _text = value ?? ""; onValueChanged.Invoke(_text); } }
    }

    public class Mask : UIBehaviour { }
    /// <summary>
    /// SetLayoutVertical does nothing here or in ContentSizeFitter, whereas in Unity it lays out
    /// the children, or resizes the rect, along the vertical axis.
    /// </summary>
    public class LayoutGroup : UIBehaviour { public void SetLayoutVertical() { } }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }
    public class ContentSizeFitter : UIBehaviour { public void SetLayoutVertical() { } }
}

namespace TMPro
{
    using UnityEngine.UI;

    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string format, float arg0) => text = string.Format(format.Replace("{0}", "{0:0.##}"), arg0);
    }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEngine.Events.UnityEvent<string> { }
        public class SubmitEvent : UnityEngine.Events.UnityEvent<string> { }
        string _text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public bool isFocused { get; set; }
        public string text { get => _text; set { if (_text == value) return; _text = value ?? ""; onValueChanged.Invoke(_text); } }
    }

    public class TMP_Dropdown : Selectable { }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { public int sortingOrder { get; set; } public bool overrideSorting { get; set; } }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        /// <summary>
        /// These values are only held in this stub, whereas in Unity a CanvasGroup's alpha,
        /// interactable and blocksRaycasts also act on the Graphics and Selectables below it.
        /// </summary>
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
    public partial class Camera : Behaviour { public static Camera main => Object.FindObjectOfType<Camera>(); }
    public class Material : Object { }
    /// <summary>
    /// This stub gives the string's hash code, so two names can get one ID, whereas Unity gives
    /// each property name its own ID.
    /// </summary>
    public class Shader : Object { public static int PropertyToID(string name) => name.GetHashCode(); }
}

namespace UnityEngine
{
    // Animation, effects and sound components keep what they were told to play; nothing is shown or heard.
    public class Animator : Behaviour
    {
        public string currentState { get; private set; }
        public void Play(string stateName) => currentState = stateName;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour { }

    public partial class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
