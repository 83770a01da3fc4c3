/*
 * Marks an enemy evacuation spot on one grid cell by loading a ground-marker prefab and placing it
 * at that cell's world position.
 */
using System;
using Cysharp.Threading.Tasks;
using Gameplay.Area;
using UnityEngine;

namespace Gameplay.Fight.Evacuate
{
    public class EnemyEvacuatePoint
    {
        public int cellIndex { get; private set; }
        private GameObject _groundPanelObj;

        public EnemyEvacuatePoint(int cellIndex)
        {
            this.cellIndex = cellIndex;
        }

        public void CreateView()
        {
            // Fire-and-forget: this returns before loading finishes, so _groundPanelObj stays null
            // until the instance exists.
            _CreateView().Forget();
        }
        
        private async UniTask _CreateView()
        {
            // Computed from cellIndex, which is fixed at construction.
            var worldPos = AreaManager.instance.GetWorldPosByIndex(cellIndex);
            var sampleObj = await PhxhSDK.Singlenton<PhxhSDK.AssetManager>.Instance.LoadAssetAsync<GameObject>("Assets/Art_Out/Other/Evacuate/Cheli_dige.prefab" , null, false);
            _groundPanelObj = UnityEngine.Object.Instantiate(sampleObj);
            _groundPanelObj.transform.position = worldPos;
        }

        public void Dispose()
        {
            if (_groundPanelObj != null)
            {
                UnityEngine.Object.Destroy(_groundPanelObj);
                // Clearing the field makes repeated Dispose calls do nothing.
                _groundPanelObj = null;
            }
        }
    }
}
