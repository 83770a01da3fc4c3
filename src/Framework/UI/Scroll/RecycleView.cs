using System;
using UnityEngine;
using UnityEngine.UI;

namespace PhxhSDK
{
    /// <summary>
    /// A list over the scroll view on the same object (one is added if missing): ShowList(n) shows n
    /// items made from the content's first child and calls the Init callback with each item and its index.
    /// </summary>
    public class RecycleView : MonoBehaviour
    {
        PhxhScrollView _view;
        PhxhScrollView View => _view != null ? _view : _view = GetComponent<PhxhScrollView>() ?? gameObject.AddComponent<PhxhScrollView>();
        public ScrollRect ScrollRect => View;

        void Awake() => _ = View;

        public void Init(Action<GameObject, int> update) => View.SetUpdateFunc((index, item) => update?.Invoke(item.gameObject, index));

        public void ShowList(int count, bool resetPos = false)
        {
            View.SetItemCountFunc(() => count);
            View.UpdateData(resetPos);
        }

        /// <summary>Refills the shown items with the callback, keeping the count and position.</summary>
        public void UpdateList() => View.UpdateData();
    }
}

namespace RenterelSDK
{
    /// <summary>The RenterelSDK spelling of RecycleView.</summary>
    public class RecycleView : PhxhSDK.RecycleView { }
}
