using UnityEngine;

/// <summary>The scene's cameras: the main camera films the battle.</summary>
public partial class CameraManager : Singlenton<CameraManager>
{
    public Camera MainCamera => Camera.main;
}
