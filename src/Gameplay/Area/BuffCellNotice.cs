/*
 * Shows a marker prefab on one grid cell. CreateView loads the asset at loadPath, places an
 * instance at the cell's world position and keeps it; Dispose destroys it and releases the asset,
 * and _viewVersion makes a load still pending at Dispose drop its result.
 */
using UnityEngine;
using PhxhSDK;

namespace Gameplay.Area
{
    /// <summary>
    /// buff标记
    /// </summary>
    public class BuffCellNotice
    {
        public int cellIndex;
        public string loadPath;

        private GameObject _noticeObj;
        private int _viewVersion;

        public async void CreateView(Transform parent)
        {
            // Taken before the await: if Dispose runs while loading, _viewVersion moves on and no
            // instance is created.
            var version = _viewVersion;
            var sampleObj = await Singlenton<AssetManager>.Instance.LoadAssetAsync<GameObject>(loadPath);
            if (sampleObj == null || version != _viewVersion)
                return;
            _noticeObj = GameObject.Instantiate(sampleObj, parent);
            var worldPos = AreaManager.instance.GetWorldPosByIndex(cellIndex);
            _noticeObj.transform.position = worldPos;
        }

        public void SetActive(bool setValue)
        {
            // Also covers calls made before the load finishes.
            if (_noticeObj == null)
                return;
            _noticeObj.SetActive(setValue);
        }

        public void Dispose()
        {
            _viewVersion++;
            GameObject.Destroy(_noticeObj);
            _noticeObj = null;
            Singlenton<AssetManager>.Instance.Unload(loadPath);
        }
    }
}
