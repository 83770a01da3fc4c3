/*
 * Builds the gameplay server's settings from a parsed cluster config, and finds data files in a
 * mod folder or the default run directory. CreateFromConfig picks one region entry with
 * GetRegionByAddress. It then fills each field from a region value, a cluster-wide value or a hard
 * default, calling the Create...FromConfig helpers and ParseProceduralSettings for the nested
 * option groups. The path and file lookups later read the Mod, ModPath and RundirPath set there. A
 * file under ModPath/<mod name> wins when it exists; otherwise the run directory copy is used.
 * GetDataFiles lists a folder from both roots, keyed by bare file name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using CoreUtil;
using CoreUtil.XML.ClusterConfig;
using ServerShared;
using CoreUtil.MapGen;
using CoreUtil.XML;


namespace Gameplay
{
    public class GameplaySettings : SettingsCommon
    {
        /// <summary>
        /// CreateFromConfig adds the region's ServerIndex to this base to get ListenPort.
        /// </summary>
        internal static readonly int c_BaseGameplayPort = 3000;
        /// <summary>
        /// Used as RundirPath when the config has no DataDirectory.
        /// </summary>
        internal static readonly string c_defaultRundirPath = "./Build/base";
        /// <summary>
        /// Used as ModPath when the config has no ModDirectory.
        /// </summary>
        internal static readonly string c_defaultModsPath = "./mods";

        /// <summary>
        /// CreateFromConfig always sets this to true; it stays false only for settings built
        /// another way.
        /// </summary>
        public bool IsRemote = false;

        public string WorldName;

        public string Subregion;

        /// <summary>
        /// Root for default data files; every data file lookup falls back to RundirPath combined
        /// with the relative path.
        /// </summary>
        public string RundirPath;

        /// <summary>
        /// Folder holding one subfolder per mod; lookups combine it with Mod.Name.
        /// </summary>
        public string ModPath;

        /// <summary>
        /// Filled from the StatsEnabled config value and defaults to true, unlike StatsEnabled,
        /// which comes from LuaEventTrackingLocalRedis and defaults to false.
        /// </summary>
        public bool EnabledStatsServer;

        public String RegionAddress;

        /// <summary>
        /// Replaced by ParseProceduralSettings in CreateFromConfig; a Seed of 0 marks a
        /// non-procedural world.
        /// </summary>
        public MapSettings MapSettings = new MapSettings();

        /// <summary>
        /// CreateFromConfig takes the region's ObjectThreads, then the cluster-wide value, then 1.
        /// </summary>
        public int ObjectThreadCount = 1;

        public HackProtectionOptions HackProtection = new HackProtectionOptions();
        public PerformanceOptions Performance = new PerformanceOptions();
        public InGameShopOptions InGameShop = new InGameShopOptions();

        /// <summary>
        /// Only used if in edit mode; indicates that this server is being used as an editor for the game world.
        /// </summary>
        public bool EditMode = false;

        /// <summary>
        /// Copied straight from the config, so it is null when the config has no CameraMode.
        /// </summary>
        public string CameraMode = null;
        /// <summary>
        /// A world counts as procedural only when MapSettings exists and its Seed is non-zero,
        /// which ParseProceduralSettings guarantees for any world other than "ProceduralScene".
        /// </summary>
        public bool IsProceduralMap
        {
            get
            {
                if (MapSettings == null)
                    return false;
                else
                    return MapSettings.Seed != 0;
            }
        }

        public string SubregionGameRegionName
        {
            get
            {
                // Reads the running server instance's Settings, not this object, so it reflects
                // whichever settings that instance holds; no subregion gives an empty string,
                // otherwise the name gets the subregion prefix.
                if (GameplayModule.ServerInstance.Settings.Subregion == null)
                    return "";
                else
                    return WorldDataManager.c_SUBREGION_PREFIX + GameplayModule.ServerInstance.Settings.Subregion;
            }
        }

        public override bool IsStandaloneRegion
        {
            get
            {
                // Same test CreateFromConfig uses for localAuthSettings: no ClusterId, or an empty
                // one, means the region runs outside a cluster.
                return ClusterId == null || ClusterId == "";
            }
        }

        /// <summary>
        /// With no address the first region entry is used; otherwise the first entry whose Address
        /// matches exactly. Both return null when nothing is found, and CreateFromConfig turns null
        /// into an exception.
        /// </summary>
        public static ClusterConfigRegion GetRegionByAddress(ClusterConfig _config, string _regionAddress = null)
        {
            if (_regionAddress == null)
                return _config.Region.FirstOrDefault();
            else
                return _config.Region.FirstOrDefault(item => item.Address == _regionAddress);
        }

        public class HackProtectionOptions
        {
            /// <summary>
            /// Kept when the config has no HackProtection section or gives an empty tolerance.
            /// </summary>
            public float PlayerPositionTolerance = 2.0f;
        }

        public class PerformanceOptions
        {
            public double SimulationTickRateMS = 250; // Default setting for how often to update the simulation.
            public double UserUpdateFrequencyMS = 100; // Default setting for how often to send player updates.
        }

        /// <summary>
        /// Off, with empty strings, unless the config's InGameShop section supplies values.
        /// </summary>
        public class InGameShopOptions
        {
            public bool Enabled = false;
            public string CommerceServerURL = "";
            public string CommerceServerKey = "";
            public string FrontEndURL = "";
        }

        public static HackProtectionOptions CreateHackProtectionOptionsFromConfig(ClusterConfig _config)
        {
            HackProtectionOptions Result = new HackProtectionOptions();
            // Only the first HackProtection entry is read; any later ones are ignored.
            if (_config.HackProtection != null && _config.HackProtection.Length > 0)
            {
                if (_config.HackProtection[0].PlayerPositionTolerance != null && _config.HackProtection[0].PlayerPositionTolerance != "")
                    Result.PlayerPositionTolerance = float.Parse(_config.HackProtection[0].PlayerPositionTolerance);
            }

            return Result;
        }

        public static PerformanceOptions CreatePerformanceOptionsFromConfig(ClusterConfig _config)
        {
            PerformanceOptions Result = new PerformanceOptions();
            if (_config.Performance != null && _config.Performance.Length > 0)
            {
                if (_config.Performance[0].UserUpdateFrequencyMS != null)
                    double.TryParse(_config.Performance[0].UserUpdateFrequencyMS, out Result.UserUpdateFrequencyMS);

                if (_config.Performance[0].SimulationTickRateMS != null)
                    double.TryParse(_config.Performance[0].SimulationTickRateMS, out Result.SimulationTickRateMS);
            }

            return Result;
        }

        public static InGameShopOptions CreateInGameShopOptionsFromConfig(ClusterConfig _config)
        {
            InGameShopOptions Result = new InGameShopOptions();
            // Only the first InGameShop entry is read. Each string is copied only when present, so
            // missing ones keep the empty defaults.
            if (_config.InGameShop != null && _config.InGameShop.Length > 0)
            {
                if (_config.InGameShop[0].Enabled != null)
                    bool.TryParse(_config.InGameShop[0].Enabled, out Result.Enabled);

                if (_config.InGameShop[0].CommerceServerURL != null)
                    Result.CommerceServerURL = _config.InGameShop[0].CommerceServerURL;

                if (_config.InGameShop[0].CommerceServerKey != null)
                    Result.CommerceServerKey = _config.InGameShop[0].CommerceServerKey;

                if (_config.InGameShop[0].FrontEndURL != null)
                    Result.FrontEndURL = _config.InGameShop[0].FrontEndURL;
            }

            return Result;
        }

        public static MapSettings ParseProceduralSettings(ClusterConfigRegion _regionSettings)
        {

            // Only the world named "ProceduralScene" gets procedural settings; every other world
            // goes to the else branch below.
            if (_regionSettings.WorldName == "ProceduralScene")
            {
                MapSettings Result = new MapSettings();
                if (!String.IsNullOrEmpty(_regionSettings.MapPreset))
                {
                    // A null result means the preset could not be loaded. The failure is only
                    // logged, and Result stays a fresh MapSettings, so the explicit seed, size and
                    // height below still apply.
                    MapSettings settings = MapSettings.FromPreset(_regionSettings.MapPreset);
                    if (settings == null)
                    {
                        ShardEngineDebug.DebugLog(TraceEventType.Error, "Failed to load map preset: " + _regionSettings.MapPreset);
                    }
                    else
                    {
                        ShardEngineDebug.DebugLog(TraceEventType.Information, "Procedural Map Preset Loaded: " + _regionSettings.MapPreset);
                        Result = settings;
                        // Records the preset name on the loaded settings.
                        Result._Preset = _regionSettings.MapPreset;
                    }
                }

                // Explicit MapSeed, MapSize and MapHeight values override the preset's; int.Parse
                // throws on non-numeric text.
                if (_regionSettings.MapSeed != null)
                    Result.Seed = int.Parse(_regionSettings.MapSeed);

                if (_regionSettings.MapSize != null)
                    Result.Size = int.Parse(_regionSettings.MapSize);

                if (_regionSettings.MapHeight != null)
                    Result.Height = int.Parse(_regionSettings.MapHeight);

                return Result;
            }
            else
            {
                // Seed 0 is what makes IsProceduralMap report false.
                return new MapSettings { Seed = 0 };
            }
        }

        public static GameplaySettings CreateFromConfig(ClusterConfig _config, string _regionAddress = null)
        {
            // A missing region, or a missing WorldName, stops startup with an exception that names
            // the address, or "Not Specified" when none was given.
            var regionSettings = GetRegionByAddress(_config, _regionAddress);
            if (regionSettings == null)
            {
                throw new System.Exception("Shards server started with no valid region entry in config. Region Address: " + (_regionAddress != null ? _regionAddress : "Not Specified"));
            }

            if (regionSettings.WorldName == null)
                throw new ShardsException("<WorldName> config value is required but missing.");

            // A config without a ClusterId is the only case in which its AuthenticationEnabled
            // value is honoured.
            bool localAuthSettings = _config.ClusterId == null || _config.ClusterId == "";

            // ServerAccessCode is trimmed without a null check, and LogLevel goes through
            // Enum.Parse with no fallback, so both must be present; LogLevel must also name a
            // SourceLevels member. ServerIndex "2" gives ListenPort 3000 + 2 = 3002, and no
            // ServerIndex gives 3000. AuthenticationEnabled is parsed only when the value exists
            // and localAuthSettings holds; any other case yields true. Numeric and boolean fields
            // use Parse, so malformed text throws instead of falling back.
            GameplaySettings NewSettings = new GameplaySettings
            {
                IsRemote = true,
                ServerAccessCode = _config.ServerAccessCode.Trim(),
                ServerAddress = _config.ServerAddress,
                ListenPort = c_BaseGameplayPort + (regionSettings.ServerIndex != null ? int.Parse(regionSettings.ServerIndex) : 0),

                WorldName = regionSettings.WorldName,
                Subregion = regionSettings.Subregion,
                MapSettings = ParseProceduralSettings(regionSettings),
                ClusterId = _config.ClusterId,

                RegionAddress = regionSettings.Address != null ? regionSettings.Address : "",
                ObjectThreadCount = regionSettings.ObjectThreads != null ? int.Parse(regionSettings.ObjectThreads) : _config.ObjectThreads != null ? int.Parse(_config.ObjectThreads) : 1,
                AllowedCharacterSlots = _config.AllowedCharacterSlots != null ? int.Parse(_config.AllowedCharacterSlots) : 4,
                Mod = ServerShared.Mod.CreateFromConfig(_config),
                ServerName = _config.ServerName != null ? _config.ServerName : "Unnamed",
                ServerDescription = _config.ServerDescription != null ? _config.ServerDescription : "",
                StartingTemplates = CreateStartingTemplatesFromConfig(_config),
                EditMode = _config.EditMode != null ? Boolean.Parse(_config.EditMode) : false,
                CameraMode = _config.CameraMode,
                WhitelistRequired = _config.WhitelistRequired != null ? Boolean.Parse(_config.WhitelistRequired) : false,
                ServerListVisibility = _config.ServerListVisibility != null ? Boolean.Parse(_config.ServerListVisibility) : false,
                LogLevel = (SourceLevels)Enum.Parse(typeof(SourceLevels), _config.LogLevel),
                AccessRestriction = _config.AccessRestriction != null ? _config.AccessRestriction : "Mortal",//default to giving mortal access
                StatsEnabled = _config.LuaEventTrackingLocalRedis != null ? Boolean.Parse(_config.LuaEventTrackingLocalRedis) : false,
                FloodProtection = CreateClientFloodProtectionFromConfig(_config),
                HackProtection = CreateHackProtectionOptionsFromConfig(_config),
                Performance = CreatePerformanceOptionsFromConfig(_config),
                InGameShop = CreateInGameShopOptionsFromConfig(_config),
                MaxUsers = regionSettings.MaxUsers != null ? int.Parse(regionSettings.MaxUsers) : 0,
                RundirPath = _config.DataDirectory != null ? _config.DataDirectory : c_defaultRundirPath,
                ModPath = _config.ModDirectory != null ? _config.ModDirectory : c_defaultModsPath,
                LogPath = _config.LogPath != null ? _config.LogPath : c_defaultLogPath,


                LoginServerAddress = _config.LoginServerAddress,
                AuthenticationEnabled = _config.AuthenticationEnabled != null & localAuthSettings ? Boolean.Parse(_config.AuthenticationEnabled) : true,
                EnabledStatsServer = _config.StatsEnabled != null ? Boolean.Parse(_config.StatsEnabled) : true,
                ProductLevelRestriction = _config.ProductLevelRestriction != null ? int.Parse(_config.ProductLevelRestriction) : 0
            };

            // Old configs don't provide ObjectThreads
            ShardEngineDebug.DebugLog(TraceEventType.Information, "OBJECT THREAD COUNT: " + NewSettings.ObjectThreadCount.ToString());

            return NewSettings;
        }
        // Returns path to relative (from WorldDir) data file.
        public string GetDataFilePath(string _relativePath, DataFileRequestType _option = DataFileRequestType.ModOverride)
        {
            // Mod override
            if (Mod != null && ModPath != null && Mod.Name != null && Mod.Name != "" && _option != DataFileRequestType.DefaultOnly)
            {
                // With ModPath "./mods", mod "X" and "a.xml", this checks "./mods/X/a.xml". The
                // mod branch is skipped entirely for DefaultOnly or when no mod name is set.
                string PathToFile = Path.Combine(Path.Combine(ModPath, Mod.Name), _relativePath);
                FileInfo modFileInfo = new FileInfo(PathToFile);

                if (modFileInfo.Exists)
                {
                    return PathToFile;
                }
            }

            // The run directory path is returned without checking that the file exists. Only
            // ModOnly returns null, and only when no mod file was found.
            if (_option != DataFileRequestType.ModOnly)
            {
                // No mod + optional
                return Path.Combine(RundirPath, _relativePath);
            }

            // No mod && required
            return null;
        }

        public string GetMapDataFilePath(string _relativePath, DataFileRequestType _option = DataFileRequestType.ModOverride)
        {
            // Puts the path under "mapdata/<WorldName>/", using the running server instance's
            // WorldName, then resolves it with the same mod-first rules.
            return GetDataFilePath(ShardsExtensionMethods.CombinePaths(new string[] { "mapdata", GameplayModule.ServerInstance.Settings.WorldName, _relativePath }), _option);
        }

        // Returns a FileInfo to data file relative (from WorldDir).

        public FileInfo GetDataFile(string _relativePath, DataFileRequestType _option = DataFileRequestType.ModOverride)
        {
            // Mod override
            if (Mod != null && ModPath != null && Mod.Name != null && Mod.Name != "" && _option != DataFileRequestType.DefaultOnly)
            {
                // Same resolution as GetDataFilePath but returns a FileInfo; the run directory
                // FileInfo may point at a missing file, so callers need to check Exists.
                FileInfo fileInfo = new FileInfo(Path.Combine(Path.Combine(ModPath, Mod.Name), _relativePath));

                if (fileInfo.Exists)
                {
                    return fileInfo;
                }
            }

            if (_option != DataFileRequestType.ModOnly)
            {
                // No mod + optional
                return new FileInfo(Path.Combine(RundirPath, _relativePath));
            }

            // No mod && required
            return null;
        }

        public FileInfo GetMapDataFile(string _fileName, DataFileRequestType _option = DataFileRequestType.ModOverride)
        {
            // Resolves the file under "mapdata/<WorldName>/" of the running server instance, mod
            // first.
            return GetDataFile(ShardsExtensionMethods.CombinePaths(new string[] { "mapdata", GameplayModule.ServerInstance.Settings.WorldName, _fileName }), _option);
        }

        /// <summary>
        /// Collects files by bare file name only. Mod files are gathered first and rundir files go
        /// in afterwards with duplicates allowed; Merge keeps the mod's entry over a rundir file
        /// with the same name.
        /// </summary>
        public IEnumerable<FileInfo> GetDataFiles(string _relativePath, string _searchPattern, bool _recursive = true)
        {
            // Keys are bare file names, so files with the same name in different subfolders
            // collide.
            Dictionary<string, FileInfo> resultsFiles = new Dictionary<string, FileInfo>();

            // Gather the files in the mod's folder
            if (Mod != null && ModPath != null && Mod.Name != null && Mod.Name != "")
            {
                DirectoryInfo modDirectory = new DirectoryInfo(Path.Combine(Path.Combine(ModPath, Mod.Name), _relativePath));
                // Merge copies its first argument into its second and returns the second, so here
                // the fresh mod dictionary becomes the result.
                if (modDirectory.Exists)
                    resultsFiles = Merge(resultsFiles, ProcessDirectory(modDirectory, _searchPattern, _recursive), true);
            }

            // Gather all the files in the rundir's folder
            {
                DirectoryInfo rundirDirectory = new DirectoryInfo(Path.Combine(RundirPath, _relativePath));
                // Merge copies the mod entries already gathered into the new run directory
                // dictionary, overwriting run directory files with the same name.
                if (rundirDirectory.Exists)
                    resultsFiles = Merge(resultsFiles, ProcessDirectory(rundirDirectory, _searchPattern, _recursive), true);
            }

            return resultsFiles.Values;
        }

        /// <summary>
        /// Walks the folder depth-first, collecting files that match the pattern and keying each by
        /// name alone.
        /// </summary>
        private Dictionary<string, FileInfo> ProcessDirectory(DirectoryInfo _di, string _searchPattern, bool _recursive = true)
        {
            Dictionary<string, FileInfo> resultFiles = new Dictionary<string, FileInfo>();

            FileInfo[] files = _di.GetFiles(_searchPattern);
            foreach (FileInfo f in files)
            {
                // A single folder cannot hold two files with one name, so plain assignment loses
                // nothing at this level.
                resultFiles[f.Name] = f;
            }

            if (_recursive)
            {
                DirectoryInfo[] subDirectories = _di.GetDirectories();

                foreach (DirectoryInfo d in subDirectories)
                {
                    // allowDupes is false here, so a name found both in a folder and in any of its
                    // subfolders (for example a/x.lua and a/b/x.lua) throws instead of picking
                    // one.
                    resultFiles = Merge(resultFiles, ProcessDirectory(d, _searchPattern, _recursive));
                }
            }

            return resultFiles;
        }

        /// <summary>
        /// Changes and returns dictTo; callers must keep the return value, since dictFrom is left
        /// as it was.
        /// </summary>
        private Dictionary<string, FileInfo> Merge(Dictionary<string, FileInfo> dictFrom, Dictionary<string, FileInfo> dictTo, bool allowDupes = false)
        {
            // Add all entries from dictFrom to dictTo. If the key already exists *in dictTo*, the behavior is determined by allowDupes.
            foreach (var kvp in dictFrom)
            {
                if (!allowDupes && dictTo.ContainsKey(kvp.Key))
                {
                    throw new Exception("Duplicate file name found in folder structure! FileName: " + kvp.Key);
                }

                dictTo[kvp.Key] = kvp.Value;
            }

            return dictTo;
        }
    }
}
