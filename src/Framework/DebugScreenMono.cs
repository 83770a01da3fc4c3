using UnityEngine;

namespace Framework
{
    /// <summary>Draws the screen's safe area each GUI pass while it sits on the UI root.</summary>
    public class DebugScreenMono : MonoBehaviour
    {
        void OnGUI() => DebugScreen.Instance.DrawSafeAreaRect();
    }
}

/// <summary>The root object of the windows' canvases.</summary>
public class UIRoot : MonoBehaviour
{
    public GameObject UINormalRoot => gameObject;
    public GameObject UINormalCanvas => gameObject;
}
