using PhxhSDK;
using UnityEngine;

/// <summary>The touches of the engine: where the finger is, and who hears it leave the UI.</summary>
public class InputManager : SingletonMono<InputManager>
{
    public delegate void OnFingerUpEvent(Vector2 pos);
    public OnFingerUpEvent OnFingerUpUI;
    public OnFingerUpEvent OnFingerUp, OnFingerMove, OnFingerMoveUI;

    public Vector2 GetTouchPosition() => Input.mousePosition;

    void Update()
    {
        if (Input.GetMouseButtonUp(0)) OnFingerUpUI?.Invoke(Input.mousePosition);
    }
}
