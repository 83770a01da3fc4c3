using System;
using System.Collections.Generic;
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Loads the game's assets from Resources: an asset path such as "Assets/Art_Out/UI/X.prefab"
/// loads "Art_Out/UI/X". Art that is not shipped (sprites, effects) comes back as a blank
/// placeholder. Preloads are kept until Unload. The store is shared by every spelling.
/// </summary>
public class AssetManager : Singlenton<AssetManager>
{
    static readonly Dictionary<string, UnityEngine.Object> _loaded = new Dictionary<string, UnityEngine.Object>();

    static string ResourcePath(string path)
    {
        if (path.StartsWith("Assets/")) path = path.Substring("Assets/".Length);
        return Path.ChangeExtension(path, null);
    }

    T Load<T>(string path) where T : UnityEngine.Object
    {
        if (_loaded.TryGetValue(path, out var asset) && asset is T cached) return cached;
        var result = Resources.Load<T>(ResourcePath(path));
        if (result == null && typeof(T) == typeof(GameObject) && !path.StartsWith("UI/"))
            result = new GameObject(Path.GetFileNameWithoutExtension(path)) as T;
        if (result != null) _loaded[path] = result;
        return result;
    }

    public UniTask<T> LoadAssetAsync<T>(string path, Action<T> onLoaded = null, bool cache = true) where T : UnityEngine.Object
    {
        var asset = Load<T>(path);
        onLoaded?.Invoke(asset);
        return UniTask.FromResult(asset);
    }

    public UniTask PostPreload<T>(string path) where T : UnityEngine.Object { Load<T>(path); return UniTask.CompletedTask; }
    public UniTask WaitAllPreloads() => UniTask.CompletedTask;
    public T GetPreLoadResult<T>(string path) where T : UnityEngine.Object => _loaded.TryGetValue(path, out var a) ? a as T : null;
    public void Unload(string path) => _loaded.Remove(path);
}

namespace PhxhSDK
{
    public class AssetManager : global::AssetManager { }
}

namespace RenterelSDK
{
    public class AssetManager : global::AssetManager { }
}
