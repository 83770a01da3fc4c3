using System.Collections.Generic;
using cfg.ActorCfg;
using cfg.CharacterCfg;

namespace Gameplay
{
    /// <summary>One draw's result: the characters drawn (in card order, each new or not), what a
    /// card was converted into (an item id and count; 0 when not converted) and the gacha's patio coin.</summary>
    public class RaffleResultData
    {
        public DataGacha GachaData;
        public readonly List<DataCharacterAttri> ListCharacter = new List<DataCharacterAttri>();
        public readonly List<bool> ListIsNew = new List<bool>();
        public readonly List<int> ConvertedItemIds = new List<int>();
        public readonly List<int> ConvertedItemCounts = new List<int>();
        /// <summary>Whether the draw gave patio coins; PatioCount is the count held before it.</summary>
        public bool IsGetPatio;
        public int PatioCount;

        public int GetConvertedItemIdByIndex(int index) => index >= 0 && index < ConvertedItemIds.Count ? ConvertedItemIds[index] : 0;

        public int GetConvertedItemCountByIndex(int index) => index >= 0 && index < ConvertedItemCounts.Count ? ConvertedItemCounts[index] : 0;
    }

    /// <summary>The draws: whether a draw's result window is showing (rewards wait until it closes).</summary>
    public class RaffleManager : Singlenton<RaffleManager>
    {
        public bool IsDrawResultShowing { get; private set; }

        public void SetDrawResultShowing(bool showing) => IsDrawResultShowing = showing;
    }
}
