using System;
using System.Collections.Generic;
using PhxhSDK;

namespace Gameplay
{
    /// <summary>
    /// The defence layout while it is being edited: a copy of the saved one (PVPManager.DefendUnits)
    /// that units are placed on, moved within and taken off, until it is saved or dropped.
    /// </summary>
    public sealed partial class PrepareTeamManager : Singlenton<PrepareTeamManager>
    {
        /// <summary>A saved layout exists (set on entering the preparation and on a confirmed save).</summary>
        public static bool IsPrepared;

        public List<PVPUnitInfo> PvpUnitInfos { get; private set; } = new List<PVPUnitInfo>();

        /// <summary>The model path of the unit selected for placing, null when none is.</summary>
        public string CurrPrefabPath;

        /// <summary>Raised with the cell a unit was taken off.</summary>
        public event Action<int> OnRemoveModel;

        /// <summary>Starts editing from the saved layout.</summary>
        public void InitUnitInfos()
        {
            PvpUnitInfos = new List<PVPUnitInfo>();
            foreach (var unit in PVPManager.Instance.DefendUnits)
                PvpUnitInfos.Add(new PVPUnitInfo { unitID = unit.unitID, cellIndex = unit.cellIndex, type = unit.type });
        }

        public bool CheckIsCellIndexBlank(int cellIndex) => PvpUnitInfos.FindIndex(unit => unit.cellIndex == cellIndex) < 0;

        /// <summary>Places a unit on its cell: a unit already placed moves there, and one that stood there is taken off.</summary>
        public void AddUnit(PVPUnitInfo info)
        {
            if (info == null) return;
            PvpUnitInfos.RemoveAll(unit => unit.unitID == info.unitID);
            RemoveAt(info.cellIndex);
            PvpUnitInfos.Add(info);
        }

        public void RemoveAllModels()
        {
            foreach (var unit in PvpUnitInfos.ToArray()) RemoveAt(unit.cellIndex);
        }

        void RemoveAt(int cellIndex)
        {
            if (PvpUnitInfos.RemoveAll(unit => unit.cellIndex == cellIndex) == 0) return;
            if (_models.Remove(cellIndex, out var model)) UnityEngine.Object.Destroy(model);
            OnRemoveModel?.Invoke(cellIndex);
        }

        /// <summary>Drops the edit: the next preparation starts from the saved layout again.</summary>
        public void Dispose()
        {
            PvpUnitInfos = new List<PVPUnitInfo>();
            CurrPrefabPath = null;
        }
    }
}
