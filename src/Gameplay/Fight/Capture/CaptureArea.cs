/*
 * Tracks who holds one capture point. The constructor takes the cells within the radius of the
 * centre cell and places a view object there. Each tick the caller first passes the current units
 * to UpdateInAreaUnits, then calls LogicUpdate, which moves the capture on from the units found.
 * Dispose destroys the view.
 */
using System.Collections.Generic;
using Gameplay.Area;
using Gameplay.Level;
using Gameplay.Unit;
using UnityEngine;

namespace Gameplay.Fight.Capture
{
    /// <summary>
    /// A capture point: the cells within its radius. A troop that stands in it alone for its
    /// capture time takes it; a contested point holds its progress, and the owner alone in it
    /// resets the progress.
    /// </summary>
    public class CaptureArea
    {
        public readonly CapturePointData info;
        public readonly List<int> cells;
        public readonly List<GameUnit> inAreaUnits = new List<GameUnit>();
        /// <summary>The troop that holds the point (-1: nobody).</summary>
        public int ownerTroop { get; private set; }
        public int capturingTroop { get; private set; } = -1;
        public float progress { get; private set; }
        GameObject _view;

        public CaptureArea(CapturePointData info, CaptureManager manager)
        {
            this.info = info;
            ownerTroop = info.troop;
            cells = AreaManager.instance.GetCellIndexs(info.cell, info.radius);
            _view = new GameObject("CaptureArea" + info.id);
            _view.transform.SetParent(manager.parentTransform, false);
            _view.transform.position = AreaManager.instance.GetWorldPosByIndex(info.cell);
        }

        public void UpdateInAreaUnits(List<GameUnit> units)
        {
            inAreaUnits.Clear();
            foreach (var unit in units)
                if (cells.Contains(unit.transData.cellIndex)) inAreaUnits.Add(unit);
        }

        public void LogicUpdate(float dt)
        {
            // Units of two troops in the area make the loop return early, so a contested point
            // keeps its progress and capturing troop. An empty area ends with troop -1 and returns
            // below, also keeping progress.
            int troop = -1;
            foreach (var unit in inAreaUnits)
            {
                if (troop >= 0 && unit.commonData.troopId != troop) return;
                troop = unit.commonData.troopId;
            }
            if (troop < 0) return;
            if (troop == ownerTroop) { progress = 0; capturingTroop = -1; return; }
            // A different troop restarts from zero. For example, with captureTime 5 and dt 0.5, a
            // troop alone in the area takes it on the tenth tick.
            if (troop != capturingTroop) { capturingTroop = troop; progress = 0; }
            progress += dt;
            if (progress < info.captureTime) return;
            DebugUtil.Log("capture point {0} taken by troop {1} from troop {2}", info.id, troop, ownerTroop);
            ownerTroop = troop;
            capturingTroop = -1;
            progress = 0;
        }

        public void Dispose()
        {
            if (_view != null) Object.Destroy(_view);
            _view = null;
            inAreaUnits.Clear();
        }
    }
}
