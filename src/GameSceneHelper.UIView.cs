using Gameplay.Scene;
using UnityEngine;

/// <summary>The scene a window shows behind it (PvP settle, sweep, the main interface): its root object.</summary>
public partial class GameSceneHelper
{
    private GameObject uiViewScene;

    public void SetCurrentUIViewScene(GameObject root) => uiViewScene = root;

    public SceneHandle GetCurrentUIViewScene() => new SceneHandle(uiViewScene);
}
