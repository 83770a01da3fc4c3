/*
 * Counts added buffs by their source in one shared instance; Clear empties the counts.
 */
using System.Collections.Generic;
using GamePlay.Fight.Debug.Data;

namespace GamePlay.Fight.Debug
{
    /// <summary>The fight's debug record: how many buffs came from each source.</summary>
    public class FightDebugLog
    {
        public static readonly FightDebugLog instance = new FightDebugLog();
        public readonly Dictionary<EBuffAddFromType, int> addBuffCounts = new Dictionary<EBuffAddFromType, int>();

        /// <summary>
        /// A source not yet counted reads as 0, so its first record stores 1.
        /// </summary>
        public void RecordAddBuffFromType(EBuffAddFromType from) => addBuffCounts[from] = addBuffCounts.GetValueOrDefault(from) + 1;

        public void Clear() => addBuffCounts.Clear();
    }
}
