using System.Collections.Generic;

namespace Framework
{
    /// <summary>A number of one item.</summary>
    public sealed class Item
    {
        public uint ID { get; }
        public uint Count { get; private set; }

        public Item(uint id, uint count) { ID = id; Count = count; }

        public void AddCount(uint count) => Count += count;
    }

    /// <summary>The items of one ItemCounts, one Item per id.</summary>
    public sealed class ListItem
    {
        public readonly List<Item> List = new List<Item>();

        public ListItem(ItemCounts counts)
        {
            for (int i = 0; i < counts.Ids.Count && i < counts.Counts.Count; i++) List.Add(new Item(counts.Ids[i], counts.Counts[i]));
        }
    }
}
