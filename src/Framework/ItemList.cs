/*
 * Stores items per NORSANIX.ItemSource, with one ItemCounts made up front for each source. Add
 * appends ids and counts in pairs, so both lists keep the same length. Clear empties the lists but
 * keeps the objects, so an ItemCounts from Get stays usable.
 */
using System.Collections.Generic;

namespace Framework
{
    /// <summary>Item ids with their counts, in step.</summary>
    public sealed class ItemCounts
    {
        public readonly List<uint> Ids = new List<uint>();
        public readonly List<uint> Counts = new List<uint>();
    }

    /// <summary>Items grouped by where they came from: Lists is indexed by NORSANIX.ItemSource.</summary>
    public sealed class ItemList
    {
        public readonly ItemCounts[] Lists = new ItemCounts[(int)NORSANIX.ItemSource.Max];

        public ItemList()
        {
            for (int i = 0; i < Lists.Length; i++) Lists[i] = new ItemCounts();
        }

        public ItemCounts Get(int source) => Lists[source];

        public void Add(int source, IList<uint> ids, IList<uint> counts)
        {
            // Stops at the shorter list: 3 ids with 2 counts add two pairs and drop the third id.
            for (int i = 0; i < ids.Count && i < counts.Count; i++)
            {
                Lists[source].Ids.Add(ids[i]);
                Lists[source].Counts.Add(counts[i]);
            }
        }

        public void Clear()
        {
            foreach (var list in Lists) { list.Ids.Clear(); list.Counts.Clear(); }
        }
    }
}
