using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace cfg
{
    /// <summary>
    /// A config table: its rows are read from Resources/Config/&lt;name&gt;.json (a JSON array of
    /// rows) when the table is first used, and are found by key.
    /// </summary>
    public class Table<TKey, TRow> where TRow : class
    {
        readonly string _name;
        readonly Func<TRow, TKey> _key;
        List<TRow> _list;
        Dictionary<TKey, TRow> _map;

        public Table(string name, Func<TRow, TKey> key) { _name = name; _key = key; }

        public List<TRow> DataList { get { Load(); return _list; } }
        public Dictionary<TKey, TRow> DataMap { get { Load(); return _map; } }

        void Load()
        {
            if (_list != null) return;
            var asset = Resources.Load<TextAsset>("Config/" + _name);
            _list = asset == null ? new List<TRow>() : JsonConvert.DeserializeObject<List<TRow>>(asset.text);
            _map = new Dictionary<TKey, TRow>();
            foreach (var row in _list) _map[_key(row)] = row;
        }

        public TRow Get(TKey key) => DataMap.TryGetValue(key, out var row) ? row : throw new KeyNotFoundException($"{_name}: no row {key}");
        public TRow GetOrDefault(TKey key) => DataMap.TryGetValue(key, out var row) ? row : null;
    }

    /// <summary>Every config table the game reads.</summary>
    public partial class Tables
    {
        public Table<string, DataLocalize> Localize { get; } = new Table<string, DataLocalize>("Localize", r => r.Key);
    }

    public class DataLocalize
    {
        public string Key;
        public string Text;
    }
}

public class TableManager : Singlenton<TableManager>
{
    public cfg.Tables Tables { get; } = new cfg.Tables();
}
