using System.Collections.Generic;

namespace cfg.RedPoint
{
    /// <summary>The kinds of red point made at run time (one per shown good ...).</summary>
    public enum NodeType { iShopGoods }
}

/// <summary>Makes and removes the red points that come and go with what is shown (dynamic nodes).</summary>
public class RedPointManager : Singlenton<RedPointManager>
{
    /// <summary>Dynamic nodes take ids from here up, apart from the fixed nodes' ids.</summary>
    int _nextId = 1000000;
    readonly Dictionary<RedPointNode, RedPointNode> _parents = new Dictionary<RedPointNode, RedPointNode>();

    public RedPointNode AddDynamicNode(cfg.RedPoint.NodeType type, RedPointNode parent, object param)
    {
        RedPointNode node = type == cfg.RedPoint.NodeType.iShopGoods ? new RedPointNodeShop(_nextId++) : new RedPointNode(_nextId++);
        node.param = param;
        _parents[node] = parent;
        node.SetParent(parent);
        return node;
    }

    /// <summary>Takes the node off its parent, which recounts without it; the node stops listening.</summary>
    public void RemoveDynamicNode(RedPointNode node)
    {
        if (!_parents.Remove(node, out var parent)) return;
        node.SetParent(null);
        if (node is RedPointNodeShop) EventManager.Instance.Unregister(EventManager.EventName.OnGetShopRedDot, node.Refresh);
        parent?.Refresh();
    }
}

/// <summary>A shop's red point: param is (ShopRedType, ShopInfo); a good counts while ShopRedStorage holds it red.</summary>
public class RedPointNodeShop : RedPointNode
{
    public class ShopInfo
    {
        public int shopID;
        public uint itemID;
    }

    static readonly EventManager.EventName[] Events = { EventManager.EventName.OnGetShopRedDot };

    public RedPointNodeShop(int id) : base(id) { }

    protected override EventManager.EventName[] eventsToRegister => Events;

    protected override int GetCount() => param is (ShopRedType.Item, ShopInfo info)
        && ShopManager.Instance.RedStorage.CheckStorageShopItemRed(info.shopID, info.itemID) ? 1 : 0;
}
