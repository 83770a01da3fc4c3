using System.Collections.Generic;

/// <summary>
/// Stand-in for the analytics service (none is reachable here): each event is kept, with its
/// fields, in Events and logged.
/// </summary>
public class BIManager : Singlenton<BIManager>
{
    public readonly List<(string Name, Dictionary<string, object> Fields)> Events = new List<(string, Dictionary<string, object>)>();
    readonly HashSet<string> _once = new HashSet<string>();

    public DictPool DictionaryPool { get; } = new DictPool();

    public void TrackEvent(string name, string key = null, object value = null)
    {
        var fields = new Dictionary<string, object>();
        if (key != null) fields[key] = value;
        Track(name, fields);
    }

    /// <summary>Only the first event of this name is kept.</summary>
    public void TrackEventOnce(string name)
    {
        if (_once.Add(name)) TrackEvent(name);
    }

    /// <summary>Tracks the fields and gives the dictionary back to the pool.</summary>
    public void TrackEventWithRecycleDic(string name, Dictionary<string, object> fields)
    {
        Track(name, new Dictionary<string, object>(fields));
        DictionaryPool.Recycle(fields);
    }

    void Track(string name, Dictionary<string, object> fields)
    {
        Events.Add((name, fields));
        DebugUtil.Log("BI {0} {1}", name, string.Join(",", fields));
    }

    public class DictPool
    {
        readonly Stack<Dictionary<string, object>> _free = new Stack<Dictionary<string, object>>();
        public Dictionary<string, object> GetDictFromPool() => _free.Count > 0 ? _free.Pop() : new Dictionary<string, object>();
        public void Recycle(Dictionary<string, object> dict) { dict.Clear(); _free.Push(dict); }
    }
}
