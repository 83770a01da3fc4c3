using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Area.Path
{
    /// <summary>A multi-point path drawn on the map: one marker per waypoint, hidden once passed.</summary>
    public class MultiPointPathView
    {
        readonly GameObject _root = new GameObject("[MultiPointPath]");
        readonly Dictionary<int, GameObject> _markers = new Dictionary<int, GameObject>();

        public void SetPathPoints(List<int> cellIndices)
        {
            foreach (int cell in cellIndices)
            {
                if (_markers.ContainsKey(cell)) continue;
                var marker = new GameObject("Marker" + cell);
                marker.transform.SetParent(_root.transform, false);
                marker.transform.position = AreaManager.instance.GetWorldPosByIndex(cell);
                _markers[cell] = marker;
            }
        }

        public void HidePathMarker(int cellIndex)
        {
            if (_markers.TryGetValue(cellIndex, out var marker) && marker != null) marker.SetActive(false);
        }

        public void Dispose()
        {
            if (_root != null) Object.Destroy(_root);
            _markers.Clear();
        }
    }

    /// <summary>The path preview shown while a multi-point order is being put; the skill takes it over when it executes.</summary>
    public class PathPreviewManager : Singlenton<PathPreviewManager>
    {
        MultiPointPathView _view;

        public MultiPointPathView GetPathView() => _view ??= new MultiPointPathView();

        /// <summary>Hands the view over: the preview forgets it (its taker disposes it).</summary>
        public void ReleasePathView() => _view = null;
    }
}
