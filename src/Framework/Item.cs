using System.Collections.Generic;

namespace Framework
{
    /// <summary>A number of one item.</summary>
    public sealed class Item
    {
        public int ID { get; }
        public int Count { get; private set; }

        public Item(int id, int count) { ID = id; Count = count; }

        public void AddCount(int count) => Count += count;
    }

    /// <summary>The items of one ItemCounts, one Item per id.</summary>
    public sealed class ListItem
    {
        public readonly List<Item> List = new List<Item>();

        public ListItem(ItemCounts counts)
        {
            for (int i = 0; i < counts.Ids.Count && i < counts.Counts.Count; i++) List.Add(new Item((int)counts.Ids[i], (int)counts.Counts[i]));
        }
    }
}
