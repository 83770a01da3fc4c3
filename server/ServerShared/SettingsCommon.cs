/*
 * Defines the shared configuration types of the cluster's servers and the helpers that build them
 * from the cluster config. The enums here are parsed from text by member name, so their names form
 * part of the config and access file formats. Flood protection and mods are optional and come back
 * as null when the config leaves them out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CoreUtil.XML.ClusterConfig;

namespace ServerShared
{
    /// <summary>Ordered: a higher level may do all that a lower one may.</summary>
    public enum AccessLevel
    {
        /// <summary>
        /// The declared order gives the numeric values 0 to 4 that comparisons use. access.txt
        /// names these members, so renaming one makes the matching lines fail to parse.
        /// </summary>
        Player,
        Immortal,
        Builder,
        GameMaster,
        Admin,
    }

    public enum ModType
    {
        /// <summary>
        /// Parsed by case-sensitive name from a bundle's Type attribute; when the attribute is
        /// missing, Normal is used.
        /// </summary>
        Normal,
        Media,
        mod_Local,
    }

    public class ClientBundle
    {
        public string Name;
        public ModType Type;
        public string Path;
    }

    /// <summary>The mod a server runs: its data overrides the base game's (see GameplaySettings.GetDataFile).</summary>
    public class Mod
    {
        public string Name;
        public List<ClientBundle> Bundles;

        /// <summary>Null when the config names no mod.</summary>
        public static Mod CreateFromConfig(ClusterConfig _config)
        {
            // A null or empty name returns null even when bundles are listed. A bundle with an
            // unknown Type name makes Enum.Parse throw.
            if (string.IsNullOrEmpty(_config.ModName))
                return null;
            return new Mod
            {
                Name = _config.ModName,
                Bundles = (_config.ModBundle ?? new ClusterConfigModBundle[0]).Select(b => new ClientBundle
                {
                    Name = b.Name,
                    Type = b.Type == null ? ModType.Normal : (ModType)Enum.Parse(typeof(ModType), b.Type),
                    Path = b.Path,
                }).ToList(),
            };
        }
    }

    public class FloodProtectionOptions
    {
        /// <summary>
        /// Parsed with ulong.Parse, so a negative or non-numeric config value throws while the
        /// settings are read.
        /// </summary>
        public ulong WindowSizeMS;
        public int MaxEvents;
    }

    /// <summary>Settings every server of the cluster reads from the cluster config.</summary>
    public abstract class SettingsCommon
    {
        public static readonly Version c_clientVersion = new Version(1, 0, 0);
        public static readonly string c_defaultLogPath = "./logs/";

        public string ServerAccessCode;
        public string ServerAddress;
        public int ListenPort;
        public string ClusterId;
        /// <summary>
        /// UserCore refuses to create a character once the user's cached character list holds this
        /// many.
        /// </summary>
        public int AllowedCharacterSlots = 4;
        public Mod Mod;
        public string ServerName;
        public string ServerDescription;
        /// <summary>
        /// When the list has entries, a character create must name one of them or gets the first.
        /// When it is empty, any non-empty template name is accepted and an unnamed create fails.
        /// </summary>
        public List<string> StartingTemplates = new List<string>();
        public bool WhitelistRequired;
        public bool ServerListVisibility;
        public SourceLevels LogLevel = SourceLevels.Information;
        public string AccessRestriction;
        public bool StatsEnabled;
        public FloodProtectionOptions FloodProtection;
        public int MaxUsers;
        public string LogPath = c_defaultLogPath;
        public string LoginServerAddress;
        public bool AuthenticationEnabled;
        public int ProductLevelRestriction;
        public bool LuaProfilingEnabled;

        /// <summary>
        /// A subclass may override this; the base always answers true.
        /// </summary>
        public virtual bool IsStandaloneRegion { get { return true; } }

        public static List<string> CreateStartingTemplatesFromConfig(ClusterConfig _config)
        {
            // Returns a copy of the config's entries, or an empty list when there are none, so
            // callers may change the result.
            return _config.StartingTemplate == null ? new List<string>() : _config.StartingTemplate.ToList();
        }

        /// <summary>Null (no flood check) when the config has no FloodProtection entry.</summary>
        public static FloodProtectionOptions CreateClientFloodProtectionFromConfig(ClusterConfig _config)
        {
            // Only the first entry is read when several are given. Both values are parsed
            // strictly, so a missing or non-numeric one throws.
            if (_config.FloodProtection == null || _config.FloodProtection.Length == 0)
                return null;
            return new FloodProtectionOptions
            {
                WindowSizeMS = ulong.Parse(_config.FloodProtection[0].WindowSizeMS),
                MaxEvents = int.Parse(_config.FloodProtection[0].MaxEvents),
            };
        }
    }
}
