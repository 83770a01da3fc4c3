using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace RenterelSDK
{
    /// <summary>
    /// A part of a window (a list cell, a panel) around its root node: lookups under the root, the
    /// shown state (scale 1 or 0), and the assets it loaded, released on Dispose.
    /// </summary>
    public class UIGameObjectWrapper : IDisposable
    {
        public GameObject GoRoot { get; }
        readonly List<string> _assets = new List<string>();

        public UIGameObjectWrapper(GameObject go, bool isScaleShow = true)
        {
            GoRoot = go;
            IsScaleShow = isScaleShow;
        }

        /// <summary>Wraps a copy of the template made beside it (a further cell of a list), named with its index.</summary>
        public UIGameObjectWrapper(GameObject template, int index, bool isScaleShow = true)
            : this(UnityEngine.Object.Instantiate(template, template.transform.parent), isScaleShow)
        {
            GoRoot.name = template.name + index;
        }

        /// <summary>Shown at full scale, hidden at scale 0 (the node stays active).</summary>
        public bool IsScaleShow
        {
            get => GoRoot != null && GoRoot.transform.localScale != Vector3.zero;
            set { if (GoRoot != null) GoRoot.IsScaleShow(value); }
        }

        public bool IsActive
        {
            get => GoRoot != null && GoRoot.activeSelf;
            set => GoRoot?.SetActive(value);
        }

        public T GetComponent<T>(string path) where T : class => CommonUtils.GetComponent<T>(GoRoot, path);
        public GameObject FindObj(string path) => CommonUtils.GetGameObject(GoRoot, path);

        protected UniTask<T> LoadAssetAsync<T>(string path) where T : UnityEngine.Object
        {
            _assets.Add(path);
            return AssetManager.Instance.LoadAssetAsync<T>(path);
        }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool isDisposing)
        {
            foreach (var path in _assets) AssetManager.Instance.Unload(path);
            _assets.Clear();
        }
    }
}

public class UIGameObjectWrapper : RenterelSDK.UIGameObjectWrapper
{
    public UIGameObjectWrapper(GameObject go, bool isScaleShow = true) : base(go, isScaleShow) { }
    public UIGameObjectWrapper(GameObject template, int index, bool isScaleShow = true) : base(template, index, isScaleShow) { }
}

public static class UIExtensions
{
    public static void IsScaleShow(this GameObject go, bool show) => go.transform.localScale = show ? Vector3.one : Vector3.zero;
    public static void BindButton(this UnityEngine.UI.Button button, Action onClick) => CommonUtils.BindButton(button, onClick);
}
