using System;
using System.Collections.Generic;
using Framework.Wrapper.Unit;
using PhxhSDK;
using UnityEngine;

namespace Gameplay
{
    /// <summary>The models that stand on the defence cells while the layout is edited, one per cell.</summary>
    public sealed partial class PrepareTeamManager
    {
        readonly Dictionary<int, GameObject> _models = new Dictionary<int, GameObject>();

        /// <summary>Raised with the cell and the model path when the selected unit is put down on a cell of the scene.</summary>
        public event Action<int, string> OnAddModel;

        public IReadOnlyDictionary<int, GameObject> Models => _models;

        /// <summary>The record of a player's unit on a cell (its kind from the data that holds it); null when the id is no unit of the player.</summary>
        public PVPUnitInfo CreateUnitInfo(int cellIndex, uint id)
        {
            UnitType type;
            if (CharacterDataInfoManager.Instance.DataDic.ContainsKey(id)) type = UnitType.Character;
            else if (VehicleCultivateDataManager.Instance.DataDic.ContainsKey(id)) type = UnitType.Vehicle;
            else if (FightBuildingDataManager.Instance.DataDic.ContainsKey(id)) type = UnitType.Building;
            else return null;
            return new PVPUnitInfo { unitID = id, cellIndex = cellIndex, type = type };
        }

        /// <summary>Puts the model at path on the cell (a model already there goes).</summary>
        public void AutoAddModel(string path, int cellIndex, uint id)
        {
            if (_models.TryGetValue(cellIndex, out var old)) UnityEngine.Object.Destroy(old);
            _models[cellIndex] = new GameObject(path) { name = $"{id}:{path}" };
        }

        /// <summary>Shows the saved layout again: one model per cell, by cell: (path, unit id).</summary>
        public void RevertPreparedModels(Dictionary<int, (string, uint)> unitModels)
        {
            foreach (var model in _models.Values) UnityEngine.Object.Destroy(model);
            _models.Clear();
            foreach (var pair in unitModels) AutoAddModel(pair.Value.Item1, pair.Key, pair.Value.Item2);
        }

        /// <summary>A drag let go over the UI: nothing is placed and the selection ends.</summary>
        public void OnDragCancel()
        {
            CurrPrefabPath = null;
            EventManager.Instance.Send(Framework.EventManager.EventName.OnUnSelectUnit);
        }
    }
}
