using UnityEngine;

/// <summary>The battle camera: follows the finger unless told not to, and goes back to where it started.</summary>
public class CameraController : MonoBehaviour
{
    public static bool FingerMoveEnable = true;
    Vector3 _startPos;

    void Awake() => _startPos = transform.position;

    public void ResetToStartPos() => transform.position = _startPos;
}

/// <summary>The scene's cameras: the battle camera and the UI camera.</summary>
public partial class CameraManager : Singlenton<CameraManager>
{
    Camera _ui;

    public Camera UICamera => _ui ??= new GameObject("UICamera", typeof(Camera)).GetComponent<Camera>();
}
