using System.Collections.Generic;
using Framework;
using NORSANIX;

/// <summary>
/// Shows what the server gave: a gift code's items in the code's awards window, any other
/// batch item by item in the reward window, the next one when the last is closed. Raffle
/// results are shown by the draw window itself, a level's rewards by its settle screen.
/// </summary>
public class RewardQueueManager : Singlenton<RewardQueueManager>
{
    readonly Queue<(int Id, uint Count)> _queue = new Queue<(int, uint)>();
    public bool HasNext() => _queue.Count > 0;

    public void OnItemList(G_Clt_ItemList pb)
    {
        if (pb.ItemSource == (uint)ItemSource.Raffle || pb.ItemSource <= (uint)ItemSource.LevelPassStar3) return;
        if (pb.ItemSource == (uint)ItemSource.GiftCode)
        {
            var awards = new ItemCounts();
            awards.Ids.AddRange(pb.ItemId);
            awards.Counts.AddRange(pb.ItemCount);
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UIGiftCodeAwards, awards, UIManager.ECanvasRoot.Popup).Forget();
            return;
        }
        for (int i = 0; i < pb.ItemId.Count && i < pb.ItemCount.Count; i++) _queue.Enqueue(((int)pb.ItemId[i], pb.ItemCount[i]));
        if (!UIManager.Instance.CheckWindowCreated(UINameConst.UI_GetItemWindow)) ShowNext();
    }

    /// <summary>Opens the reward window, which takes the next item in the queue; false when none is left.</summary>
    public bool ShowNext()
    {
        if (_queue.Count == 0) return false;
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_GetItemWindow, null, UIManager.ECanvasRoot.Popup).Forget();
        return true;
    }

    public bool TryNext(out (int Id, uint Count) next) => _queue.TryDequeue(out next);
}
