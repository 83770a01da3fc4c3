using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A red point: a count of things waiting for the player (a node's own count plus its children's).
/// It recounts when one of its events is sent and tells the red point views that show it.
/// </summary>
public class RedPointNode
{
    static readonly Dictionary<int, RedPointNode> _nodes = new Dictionary<int, RedPointNode>();
    readonly List<RedPointNode> _children = new List<RedPointNode>();
    RedPointNode _parent;

    public int ID { get; }
    public object param;
    public int MessageCount { get; private set; }
    public event Action<int> OnCountChanged;

    public RedPointNode(int id)
    {
        ID = id;
        _nodes[id] = this;
        foreach (var name in eventsToRegister) EventManager.Instance.Register(name, Refresh);
    }

    public static RedPointNode Find(int id) => _nodes.TryGetValue(id, out var node) ? node : null;

    protected virtual EventManager.EventName[] eventsToRegister => Array.Empty<EventManager.EventName>();
    protected virtual int GetCount() => 0;

    public void SetParent(RedPointNode parent)
    {
        _parent?._children.Remove(this);
        _parent = parent;
        parent?._children.Add(this);
        Refresh();
    }

    /// <summary>Recounts this node and, when its count changed, its parents.</summary>
    public void Refresh()
    {
        int count = GetCount();
        foreach (var child in _children) count += child.MessageCount;
        if (count == MessageCount) return;
        MessageCount = count;
        OnCountChanged?.Invoke(count);
        _parent?.Refresh();
    }
}

/// <summary>The red dot on a button: shown while the node it follows counts more than zero.</summary>
public class RedPointUIController : MonoBehaviour
{
    RedPointNode _node;

    public void SetNode(int id, int count)
    {
        if (_node != null) _node.OnCountChanged -= Show;
        _node = RedPointNode.Find(id);
        if (_node != null) _node.OnCountChanged += Show;
        Show(count);
    }

    void Show(int count) => gameObject.SetActive(count > 0);

    void OnDestroy()
    {
        if (_node != null) _node.OnCountChanged -= Show;
    }
}
