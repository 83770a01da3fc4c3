/*
 * Raises ItemCountChanged for each item whose count differs after a server push, by comparing a
 * snapshot taken before applying the push with the counts after.
 */
using System.Collections.Generic;
using Framework.EventManager;
using NORSANIX;
using PhxhSDK;

namespace Gameplay.Net
{
    public sealed partial class ActorItem
    {
        /// <summary>Applies the server's item push and raises ItemCountChanged for each item whose count changed.</summary>
        public void OnItemPush(G_Clt_ActorItem pb)
        {
            // The copy must be taken before Apply changes the counts.
            var before = new Dictionary<uint, uint>(_counts);
            Apply(pb);
            // The union covers ids added or removed by the push; an id absent from the snapshot
            // counts as 0.
            var changed = new HashSet<uint>(before.Keys);
            changed.UnionWith(_counts.Keys);
            foreach (var id in changed)
                if (GetItemCount(id) != (before.TryGetValue(id, out var old) ? old : 0))
                    EventManager<EventName>.Instance.Send<uint>(EventName.ItemCountChanged, id);
        }
    }
}
