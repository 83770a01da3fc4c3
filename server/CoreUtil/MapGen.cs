/*
 * Builds a repeatable scatter of map objects. A MapSettings, from a named preset or filled in by
 * hand, goes to Generator.Init, which copies its size into MapData. Generate then seeds
 * System.Random with the settings' seed and refills the spawned list, which GetSpawnedObjects
 * hands out. Init must come before Generate, since Generate reads the stored settings.
 */
using System;
using System.Collections.Generic;

namespace CoreUtil.MapGen
{
    public class MapSettings
    {
        public int Seed;
        public int Size = 128;
        public int Height = 16;
        public string _Preset;

        /// <summary>
        /// Preset names are matched case-sensitively, and a null name makes the lookup throw
        /// instead of returning null.
        /// </summary>
        private static readonly Dictionary<string, int> presetSizes = new Dictionary<string, int> { { "Small", 64 }, { "Medium", 128 }, { "Large", 256 } };

        /// <summary>Null for an unknown preset name.</summary>
        public static MapSettings FromPreset(string _name)
        {
            if (!presetSizes.TryGetValue(_name, out int size))
                return null;
            // Presets fix the seed at 1 and leave Height at its default of 16, so two maps from
            // one preset are identical.
            return new MapSettings { Seed = 1, Size = size, _Preset = _name };
        }
    }

    public class MapData
    {
        public int WorldSize;
    }

    public class SpawnedObject
    {
        public int Id;
        public int Type;
        public float X;
        public float Z;
        public float R;
        public float S;
    }

    /// <summary>Scatters permanent objects over a square world from a seed: the same seed gives the same map.</summary>
    public class Generator
    {
        public const int c_ObjectTypes = 4;
        public MapData Data = new MapData();
        private MapSettings settings;
        private readonly List<SpawnedObject> spawned = new List<SpawnedObject>();

        public void Init(MapSettings _settings)
        {
            settings = _settings;
            Data.WorldSize = _settings.Size;
        }

        /// <summary>Places one object per 64 square units; returns a summary line.</summary>
        public string Generate()
        {
            Random random = new Random(settings.Seed);
            spawned.Clear();
            // Integer division: a size of 128 gives 128*128/64 = 256 objects, while any size under
            // 8 gives none, since 7*7/64 is 0.
            int count = Data.WorldSize * Data.WorldSize / 64;
            for (int i = 0; i < count; i++)
            {
                // Ids run from 1; Type falls in 0 to 3, X and Z in [-WorldSize, WorldSize), R in
                // [0, 360) and S in [0.5, 1.5).
                spawned.Add(new SpawnedObject
                {
                    Id = i + 1,
                    Type = random.Next(c_ObjectTypes),
                    X = (float)(random.NextDouble() * 2 - 1) * Data.WorldSize,
                    Z = (float)(random.NextDouble() * 2 - 1) * Data.WorldSize,
                    R = (float)random.NextDouble() * 360f,
                    S = 0.5f + (float)random.NextDouble(),
                });
            }
            return "[MapGen] Seed " + settings.Seed + ", size " + Data.WorldSize + ", objects " + spawned.Count;
        }

        /// <summary>
        /// Returns the list itself, so a later Generate changes what earlier callers enumerate.
        /// </summary>
        public IEnumerable<SpawnedObject> GetSpawnedObjects() { return spawned; }
    }
}
