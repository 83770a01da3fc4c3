using System.Collections.Generic;
using cfg.CharacterCfg;
using Utils.Bounds.Data;

namespace Utils.Bounds.Data
{
    /// <summary>A faction's bonds, one tier per trigger count, in the table's order.</summary>
    public class FactionBounds
    {
        public List<BoundsTier> boundsList = new List<BoundsTier>();
    }

    /// <summary>The bonds of one trigger count (their rows of the Bounds table).</summary>
    public class BoundsTier
    {
        public int triggerCount;
        public List<DataBounds> rawConfigs = new List<DataBounds>();
    }
}

namespace Utils.Bounds
{
    /// <summary>The faction bonds of the Bounds table.</summary>
    public class BoundsManager
    {
        public static BoundsManager instance { get; } = new BoundsManager();

        public FactionBounds GetBoundsByFraction(int faction)
        {
            var result = new FactionBounds();
            foreach (var row in TableManager.Instance.Tables.Bounds.DataList)
            {
                if (row.Faction != faction) continue;
                var tier = result.boundsList.Find(t => t.triggerCount == row.TriggerCount);
                if (tier == null) result.boundsList.Add(tier = new BoundsTier { triggerCount = row.TriggerCount });
                tier.rawConfigs.Add(row);
            }
            return result;
        }

        /// <summary>The localize key of a bond's description (its value is the text's first number).</summary>
        public string GetBoundsDescKey(int boundsId) => $"Bounds_Desc_{boundsId}";
    }
}
