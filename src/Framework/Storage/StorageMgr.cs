using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The device's saved records, each a JSON object under its key in PlayerPrefs. A record is loaded
/// on first use and changed in place; setting SyncForce writes every loaded record at the next update.
/// </summary>
public class StorageMgr : Singlenton<StorageMgr>, IUpdatable
{
    readonly Dictionary<string, object> _records = new Dictionary<string, object>();

    public bool SyncForce { get; set; }

    public T Get<T>(string key) where T : class, new()
    {
        if (_records.TryGetValue(key, out var record) && record is T t) return t;
        string json = PlayerPrefs.GetString("Storage_" + key, "");
        t = (json.Length > 0 ? JsonConvert.DeserializeObject<T>(json) : null) ?? new T();
        _records[key] = t;
        return t;
    }

    public void Set(string key, object record) => _records[key] = record;

    public void Update(float deltaTime)
    {
        if (!SyncForce) return;
        SyncForce = false;
        foreach (var pair in _records) PlayerPrefs.SetString("Storage_" + pair.Key, JsonConvert.SerializeObject(pair.Value));
        PlayerPrefs.Save();
    }
}
