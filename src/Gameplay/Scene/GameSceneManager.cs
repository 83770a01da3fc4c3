using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Scene
{
    /// <summary>A loaded scene: its root object (null when none is loaded).</summary>
    public class SceneHandle
    {
        public GameObject Scene { get; }

        public SceneHandle(GameObject scene) => Scene = scene;

        public static T GetSceneRootComponent<T>(GameObject scene) where T : Component
            => scene == null ? null : scene.GetComponent<T>();
    }

    /// <summary>The loaded scenes by type; a show finds its component on the scene's root.</summary>
    public class GameSceneManager : Singlenton<GameSceneManager>
    {
        private readonly Dictionary<E_SceneType, GameObject> scenes = new Dictionary<E_SceneType, GameObject>();

        public void SetScene(E_SceneType type, GameObject root) => scenes[type] = root;

        public T GetShowComponent<T>(E_SceneType type) where T : Component
            => scenes.TryGetValue(type, out var root) ? SceneHandle.GetSceneRootComponent<T>(root) : null;

        public E_SceneType CurSceneType { get; private set; } = E_SceneType.MainScene;

        public void ChangeScene(E_SceneType type) => CurSceneType = type;
    }
}
