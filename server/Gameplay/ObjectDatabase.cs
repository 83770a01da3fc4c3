/*
 * Runs a gameplay region's object database. It loads permanent objects from a procedural generator
 * or an XML file, seed and prefab groups from a mod seed file with the default file as fallback,
 * and saved objects from the world-state backup. Live dynamic objects are kept in a master map,
 * with a spatial position cache, a tag index and a per-permanent visual-state array kept in step
 * alongside it. Work arrives as messages whose handlers the constructor registers, and DoUpdate
 * dispatches them only after an object-id block from CharDB is available; spawn requests that
 * arrive without ids are queued and replayed later. The singleton is built and fully loaded by
 * Create, driven by DoUpdate, stopped by ShutdownInstance, and only then can it be released by
 * DestroyInstance. Items moving to or from storage are serialized with protobuf and compressed,
 * together with everything they contain.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

using MessageCore;

using ProtoBuf;

using CoreUtil;
using CoreUtil.MapGen;
using CoreUtil.ShardEngineMath;
using ShardsMessages;
using ShardsMessages.RegionToCharDB;
using ShardsMessages.RegionToClient;
using ShardsMessages.RegionToRegion;
using ShardsXML.SeedObject;
using ShardsXML.StructureMapper;
using ShardEngineMath = CoreUtil.ShardEngineMath;

using Gameplay.ObjectDatabaseSearch;
using Gameplay.PublicLua;

#endregion

namespace Gameplay
{
    public class ObjectDatabase : SubmoduleMessageListener
    {
        #region Embedded Types

        /// <summary>
        /// Static helpers that read and write world template XML (permanents, seed groups and
        /// prefabs). Most lookups try the mod's file first and fall back to the default file, and
        /// each call deserializes the whole file again.
        /// </summary>
        public class SeedObjectParser
        {
            /// <summary>
            /// Prefabs are resolved with GetDataFile, while seed and permanent files go through
            /// GetMapDataFile. All three fields are public and static and are read at each lookup.
            /// </summary>
            public static string c_PREFAB_FILE_NAME = "Prefabs.xml";
            public static string c_SEED_OBJECT_FILE_NAME = "SeedObjects.xml";
            public static string c_STATIC_OBJECT_FILE_NAME = "PermanentObjects.xml";

            /// <summary>
            /// Chooses which seed files GetAllSeedGroups reads. DefaultOnly skips the mod file,
            /// ModOnly skips the default file, and All reads both, with the mod file's exclude
            /// flags overwriting the default file's flags for matching names.
            /// </summary>
            public enum GroupFilter
            {
                DefaultOnly,
                ModOnly,
                All
            }
           
            // CACHE PREFABS WHEN LOADED
            private static Dictionary<string, PrefabInfo> cachedPrefabs = new Dictionary<string, PrefabInfo>();
            /// <summary>
            /// A prefab as it is kept in the cache: creation params whose positions are relative to
            /// the prefab centre, and the extents from the group's first Extents element, or
            /// Rect3.UnitCube when the group has none.
            /// </summary>
            public class PrefabInfo
            {
                public DynamicObjectCreationParams[] Creates;
                public Rect3 Extents;
            }

            /// <summary>
            /// When a procedural generator exists, permanents come from it and the XML file is not
            /// read. Otherwise each static object entry's space-separated creation string is
            /// parsed, the results are sorted by PermanentId and created synchronously. Because
            /// CreateObject hands out state indices in call order, XML permanents get state slots
            /// that rise with PermanentId.
            /// </summary>
            public static void LoadPermanents(ObjectDatabase _objectDatabase)
            {
                if (GameplayModule.MapGenerator != null)
                {
                    LoadPermanentsFromGeneratedMap(_objectDatabase);
                    return;
                }
                // A null subregion means the whole map is loaded. Otherwise only objects whose
                // position lies inside the subregion are created.
                GameRegion subRegion = _objectDatabase.WorldDataManagerRef.SubRegionBounds;

                FileInfo static_objects_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_STATIC_OBJECT_FILE_NAME, DataFileRequestType.ModOverride);
                // When the file is missing, nothing is created and no count is logged.
                if (static_objects_file.Exists)
                {
                    XmlSerializer xml_serializer = new XmlSerializer(typeof(WorldTemplateObjects));
                    using (XmlReader xml_reader = XmlReader.Create(static_objects_file.OpenRead()))
                    {
                        WorldTemplateObjects world_objects_node = xml_serializer.Deserialize(xml_reader) as WorldTemplateObjects;
                        int count = 0;
                        if (world_objects_node.Items != null)
                        {
                            // Only WorldTemplateObjectsStaticObject items are used, and other item
                            // kinds in the file are ignored. ParseCreateStringArgs is called with
                            // true, and the OrderBy casts each result to
                            // PermanentObjectCreationParams.
                            foreach (var createParams in world_objects_node.Items.Where(item => { return item is WorldTemplateObjectsStaticObject; }).Select(item =>
                                {
                                    WorldTemplateObjectsStaticObject static_object_item = ((WorldTemplateObjectsStaticObject)item);
                                    return ObjectHelpers.ParseCreateStringArgs(true, static_object_item.ObjectCreationParams.Split(' '));
                                }).OrderBy(item => { return ((PermanentObjectCreationParams)item).PermanentId; }))
                            {
                                // Position.Value on a Nullable throws InvalidOperationException
                                // when the parsed params carry no position.
                                if (subRegion != null && !subRegion.Contains(createParams.Position.Value)) continue;

                                ThreadSafeObjectHandle ptr;
                                // Created directly rather than enqueued: permanents take no object
                                // id, and DoSpawnRequest throws for permanent params.
                                _objectDatabase.CreateObject(createParams, false, out ptr);

                                ++count;
                            }
                        }
                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Permanent Objects Loaded. Count: " + count);
                    }
                }
            }

            /// <summary>
            /// Maps each generator object onto permanent params: Id becomes PermanentId, Type
            /// becomes ClientId, X/Z with Y fixed at 0 become the position, R becomes a yaw-only
            /// rotation, and S becomes a uniform scale. These are not sorted, so state slots follow
            /// the generator's order.
            /// </summary>
            private static void LoadPermanentsFromGeneratedMap(ObjectDatabase _objectDatabase)
            {
                GameRegion subRegion = _objectDatabase.WorldDataManagerRef.SubRegionBounds;
                int count = 0;
                foreach (var gamePermObj in GameplayModule.MapGenerator.GetSpawnedObjects())
                {

                    PermanentObjectCreationParams createParams = new PermanentObjectCreationParams();
                    createParams.PermanentId = (uint)gamePermObj.Id;
                    createParams.ClientId = (uint)gamePermObj.Type;
                    createParams.Position = new Vec3(gamePermObj.X, 0, gamePermObj.Z);
                    createParams.Rotation = new Vec3(0, gamePermObj.R, 0);
                    createParams.Scale = new Vec3(gamePermObj.S, gamePermObj.S, gamePermObj.S);

                    if (subRegion != null && !subRegion.Contains(createParams.Position.Value)) continue;

                    ThreadSafeObjectHandle ptr;
                    _objectDatabase.CreateObject(createParams, false, out ptr);

                    ++count;
                }
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Permanent Objects Loaded. Count: " + count);
            }

            /// <summary>
            /// Seeds are spawned only when the stored version is 0. After such a pass the method
            /// returns 1, and with any other version it returns the version unchanged, so a backup
            /// that recorded a nonzero version stops the world from being seeded again. Each object
            /// is enqueued as a SpawnObjectRequest rather than created here, so it takes an id and
            /// spawns during later DoUpdate message processing.
            /// </summary>
            public static int LoadSeeds(ObjectDatabase _objectDatabase, int _seedObjectVersion, string[] _groups = null)
            {
                // A null group list is filled from the Lua GetInitialSeedGroups function. An empty
                // list skips all loading but still returns 1.
                if (_groups == null)
                {
                    _groups = GetInitialSeedGroups();
                }

                if (_seedObjectVersion == 0)
                {
                    GameRegion subRegion = _objectDatabase.WorldDataManagerRef.SubRegionBounds;
                    // try our groups first
                    if (_groups.Length != 0)
                    {
                        // Stays empty when no mod is named or the mod file is missing, so every
                        // requested group then falls through to the default file.
                        string[] groupsLoaded = new string[0];

                        //
                        // LOAD SEED DATA FROM MOD FILE
                        FileInfo seed_objects_file;
                        if (GameplayModule.ServerInstance.Settings.Mod != null && !string.IsNullOrEmpty(GameplayModule.ServerInstance.Settings.Mod.Name))
                        {
                            seed_objects_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.ModOnly);
                            if (seed_objects_file == null || !seed_objects_file.Exists)
                            {
                                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][LoadSeeds] Skipping Mod Seed Objects (no modded seed file for this world)");
                            }
                            else
                            {
                                int count = 0;
                                // Example: groups {"a","b"} where the mod file holds only "a"
                                // gives groupsLoaded {"a"}, and the default file is then searched
                                // for "b" alone.
                                foreach (var createParams in LoadSeedsFromFile(seed_objects_file, _groups, out groupsLoaded))
                                {
                                    // Seeds outside the subregion are dropped before queuing and
                                    // are not counted.
                                    if (subRegion != null && !subRegion.Contains(createParams.Position.Value)) continue;

                                    _objectDatabase.EnqueueMessage(new SpawnObjectRequest { CreateParams = createParams }, false);
                                    ++count;
                                }
                                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][LoadSeeds] Mod Seed Objects Loaded. Count: " + count);
                            }
                        }

                        // send any unfound seed groups to the default seed object file
                        string[] leftover_groups = _groups.Except(groupsLoaded).ToArray();
                        string[] groups_loaded_again = new string[0];
                        // The default file is read only for groups that the mod file lacked. A
                        // group found in the mod file is therefore never also taken from the
                        // default file, even if the mod file's version is empty.
                        if (leftover_groups.Any())
                        {
                            seed_objects_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.DefaultOnly);
                            if (seed_objects_file == null || !seed_objects_file.Exists)
                            {
                                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][LoadSeeds] Skipping Default Seed Objects (no default seed file for this world)");
                            }
                            else
                            {
                                int count = 0;
                                foreach (var createParams in LoadSeedsFromFile(seed_objects_file, leftover_groups, out groups_loaded_again))
                                {
                                    if (subRegion != null && !subRegion.Contains(createParams.Position.Value)) continue;

                                    _objectDatabase.EnqueueMessage(new SpawnObjectRequest { CreateParams = createParams }, false);
                                    ++count;
                                }
                                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][LoadSeeds] Default Seed Objects Loaded. Count: " + count);
                            }
                        }
                    }
                    // Returns 1 even when no seed file existed or no object was queued, which
                    // still marks seeding as done.
                    return 1;
                }
                else
                {
                    // Nothing to do...
                    return _seedObjectVersion;
                }
            }

            /// <summary>
            /// Results are cached by prefab name. The mod-only data file is searched first and then
            /// the default one. A name found in neither file is not cached, so each later call for
            /// it reads both files again.
            /// </summary>
            public static PrefabInfo LoadPrefab(string _prefabName)
            {
                PrefabInfo prefabInfo;
                if (!cachedPrefabs.TryGetValue(_prefabName, out prefabInfo))
                {
                    FileInfo prefab_file = GameplayModule.ServerInstance.Settings.GetDataFile(c_PREFAB_FILE_NAME, DataFileRequestType.ModOnly);
                    if (prefab_file != null && prefab_file.Exists)
                    {
                        prefabInfo = LoadPrefabFromFile(prefab_file, _prefabName);
                    }

                    if (prefabInfo == null)
                    {
                        prefab_file = GameplayModule.ServerInstance.Settings.GetDataFile(c_PREFAB_FILE_NAME, DataFileRequestType.DefaultOnly);
                        if (prefab_file != null && prefab_file.Exists)
                        {
                            prefabInfo = LoadPrefabFromFile(prefab_file, _prefabName);
                        }
                    }

                    if (prefabInfo != null)
                    {
                        // The cache is private to this class and nothing here clears it, so
                        // changes to the prefab file are not seen for a name once it has loaded.
                        cachedPrefabs[_prefabName] = prefabInfo;
                    }
                }

                return prefabInfo;
            }

            /// <summary>
            /// Reports Rect3.Zero and false for an unknown prefab. It shares LoadPrefab's cache and
            /// file fallback.
            /// </summary>
            public static bool GetPrefabExtents(string _prefabName, out Rect3 _extents)
            {
                PrefabInfo prefabData = LoadPrefab(_prefabName);
                if (prefabData != null)
                {
                    _extents = prefabData.Extents;
                    return true;
                }
                _extents = Rect3.Zero;
                return false;
            }

            /// <summary>
            /// Queues one spawn request per prefab member, each carrying the same response object,
            /// event identifier and extra args, so the responder gets one SpawnObjectResponse per
            /// member that spawns. Returns false and queues nothing when the prefab cannot be
            /// found.
            /// </summary>
            public static bool CreatePrefab(ObjectDatabase _objectDatabase, string _prefabName, Vec3 _centerPos, Vec3 _rotation, ThreadSafeObjectHandle _responseObj, string _eventIdentifier, LuaArgs _extraEventArgs)
            {
                PrefabInfo prefabData = LoadPrefab(_prefabName);
                if (prefabData != null)
                {
                    foreach (DynamicObjectCreationParams prefabParams in prefabData.Creates)
                    {
                        // The params belong to the cached PrefabInfo. Without this copy, setting
                        // Position and Rotation would shift the cached prefab for every later
                        // CreatePrefab call. Reference fields such as the override dictionaries
                        // are still shared with the cached copy.
                        DynamicObjectCreationParams createParams = (DynamicObjectCreationParams)prefabParams.ShallowCopy();
                        // Rotates the member's offset about Y by the prefab's yaw and then moves
                        // it to the centre. With zero rotation, an offset of (1,0,0) and a centre
                        // of (10,0,10) give (11,0,10).
                        createParams.Position = createParams.Position.Value.RotateAroundY(_rotation.Y) + _centerPos;
                        createParams.Rotation -= _rotation;
                        _objectDatabase.EnqueueMessage(new SpawnObjectRequest { CreateParams = createParams, ResponseObj = _responseObj, EventIdentifier = _eventIdentifier, ExtraEventArgs = _extraEventArgs}, false);
                    }
                }
                return (prefabData != null);
            }

            /// <summary>
            /// Builds a map from group name to exclude flag, taking the default file first and then
            /// the mod file, whose entries overwrite flags for the same name. It returns names with
            /// their flag false, or every name when _includeExcluded is set.
            /// </summary>
            public static string[] GetAllSeedGroups(GroupFilter _filter, bool _includeExcluded)
            {
                Dictionary<string, bool> groupDict = new Dictionary<string, bool>();
                if (_filter != GroupFilter.ModOnly)
                {
                    FileInfo seed_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.DefaultOnly);
                    if (seed_file != null && seed_file.Exists)
                    {
                        groupDict = GetAllSeedGroupsFromFile(seed_file, _includeExcluded);
                    }
                }

                if (_filter != GroupFilter.DefaultOnly && GameplayModule.ServerInstance.Settings.Mod != null 
                    && GameplayModule.ServerInstance.Settings.Mod.Name != null && GameplayModule.ServerInstance.Settings.Mod.Name != "")
                {
                    FileInfo seed_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.ModOnly);
                    if (seed_file != null && seed_file.Exists)
                    {
                        foreach (var kvPair in GetAllSeedGroupsFromFile(seed_file, _includeExcluded))
                        {
                            groupDict[kvPair.Key] = kvPair.Value;
                        }
                    }
                }

                // Example: default {A: false, B: true} and mod {B: false} merge to {A: false, B:
                // false}, so both A and B are returned even without _includeExcluded.
                return groupDict.Where(item => _includeExcluded || !item.Value).Select(item => item.Key).ToArray();
            }

            /// <summary>
            /// Returns the group's parsed creation params from the mod seed file when that file
            /// contains the group, otherwise from the default file. When neither file has it, it
            /// logs an error and returns an empty array. That log line is written whether the files
            /// are missing or merely lack the group.
            /// </summary>
            public static IEnumerable<DynamicObjectCreationParams> GetSeedGroupData(string _groupName)
            {
                if (GameplayModule.ServerInstance.Settings.Mod?.Name != null && GameplayModule.ServerInstance.Settings.Mod.Name != "")
                {
                    FileInfo seed_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.ModOnly);
                    if (seed_file != null && seed_file.Exists)
                    {
                        string[] groupsLoaded = new string[0];
                        List<DynamicObjectCreationParams> seedData = LoadSeedsFromFile(seed_file, new string[] { _groupName }, out groupsLoaded);
                        // A non-empty groupsLoaded means the group exists in this file, so its
                        // possibly empty object list is returned and the default file is not
                        // consulted.
                        if (groupsLoaded.Any()) return seedData;
                    }
                }

                {
                    FileInfo seed_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.DefaultOnly);
                    if (seed_file != null && seed_file.Exists)
                    {
                        string[] groupsLoaded = new string[0];
                        List<DynamicObjectCreationParams> seedData = LoadSeedsFromFile(seed_file, new string[] { _groupName }, out groupsLoaded);
                        if (groupsLoaded.Any()) return seedData;
                    }
                }
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplaySimulation][GetSeedGroupData] no mod or default seed file for this world");
                return new DynamicObjectCreationParams[] {};
            }

            /// <summary>
            /// Uses the same mod-then-default order as GetSeedGroupData, but counts DynamicObject
            /// entries without parsing them. A group with no objects counts as found with 0, and 0
            /// is also returned when no file has the group.
            /// </summary>
            public static int GetSeedGroupCount(string _groupName)
            {
                if (GameplayModule.ServerInstance.Settings.Mod?.Name != null && GameplayModule.ServerInstance.Settings.Mod.Name != "")
                {
                    FileInfo seed_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.ModOnly);
                    int count;
                    if (seed_file != null && seed_file.Exists && CountSeedsFromFile(seed_file, _groupName, out count))
                    {
                        return count;
                    }
                }

                {
                    FileInfo seed_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.DefaultOnly);
                    int count;
                    if (seed_file != null && seed_file.Exists && CountSeedsFromFile(seed_file, _groupName, out count))
                    {
                        return count;
                    }
                }
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplaySimulation][GetSeedGroupData] no mod or default seed file for this world");
                return 0;
            }

            /// <summary>
            /// A group is saved only into the mod's seed file when a mod is named, otherwise into
            /// the default seed file. The other file is left untouched.
            /// </summary>
            public static void SaveSeedGroup(string _groupName, bool _exclude, DynamicObjectCreationParams[] _seedData)
            {
                if (GameplayModule.ServerInstance.Settings.Mod?.Name != null && GameplayModule.ServerInstance.Settings.Mod.Name != "")
                {
                    SaveSeedGroupToFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.ModOnly, _groupName, _exclude, _seedData);
                }
                else
                {
                    SaveSeedGroupToFile(c_SEED_OBJECT_FILE_NAME, DataFileRequestType.DefaultOnly, _groupName, _exclude, _seedData);
                }
            }

            /// <summary>
            /// Reads the existing file, if any, and keeps every item except groups with this name.
            /// It appends a rebuilt group at the end and rewrites the whole file. With no existing
            /// file, the written file holds just this group.
            /// </summary>
            private static void SaveSeedGroupToFile(string _fileName, DataFileRequestType _fileType, string _groupName, bool _exclude, DynamicObjectCreationParams[] _seedData)
            {
                XmlSerializer xml_serializer = new XmlSerializer(typeof(ShardsXML.SeedObject.WorldTemplateObjects));

                // Load the item list for the file
                List<object> outputList = new List<object>();
                // Seed ids restart at 0 on every save and follow the order of _seedData, so SeedId
                // values read on load are replaced by "0", "1", "2" and so on.
                int id = 0;

                FileInfo seed_objects_file = GameplayModule.ServerInstance.Settings.GetMapDataFile(_fileName, _fileType);
                if (seed_objects_file != null && seed_objects_file.Exists)
                {
                    using (XmlReader xml_reader = XmlReader.Create(seed_objects_file.OpenRead(), new XmlReaderSettings { CloseInput = true }))
                    {
                        WorldTemplateObjects world_objects_node = xml_serializer.Deserialize(xml_reader) as WorldTemplateObjects;

                        // remove the group that we're replacing
                        outputList = world_objects_node.Items.Where(item => { 
                            return !(item is WorldTemplateObjectsGroup && ((WorldTemplateObjectsGroup)item).Name == _groupName); }).ToList();
                    }
                }

                List<ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObject> newSeedObjects = new List<ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObject>();
                foreach (DynamicObjectCreationParams seedObjData in _seedData)
                {
                    // Each object gets exactly one ObjVarOverrides and one SharedStateOverrides
                    // slot, and the builders put null in a slot when the params have no overrides
                    // of that kind.
                    newSeedObjects.Add(new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObject()
                        {
                            Id = (id++).ToString(),
                            ObjectCreationParams = ObjectHelpers.BuildCreateString(seedObjData),
                            ObjVarOverrides = new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverrides[] 
                            { 
                                BuildObjVarOverridesXML(seedObjData) 
                            },
                            SharedStateOverrides = new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectSharedStateOverrides[]
                            {
                                BuildSharedStateOverridesXML(seedObjData)
                            }
                        });
                }

                // Append the group to the end of the object list 
                outputList.Add(
                    new ShardsXML.SeedObject.WorldTemplateObjectsGroup()
                    {
                        Name = _groupName,
                        Exclude = _exclude.ToString(),
                        DynamicObject = newSeedObjects.ToArray()
                    });

                // Resolves a path even when the file does not exist yet. WriteXML creates the
                // missing folder.
                string seed_target_file = GameplayModule.ServerInstance.Settings.GetMapDataFilePath(_fileName, _fileType);

                // Write the modified XML to file.
                WriteXML(xml_serializer, seed_target_file,
                         new ShardsXML.SeedObject.WorldTemplateObjects()
                        {
                            Items = outputList.ToArray()
                        });
            }

            /// <summary>
            /// Splits object-variable overrides by runtime type into string, double, bool and Vec3
            /// lists, the four kinds ReadObjVars reads back. Values of any other type are not
            /// written. A list is assigned only when it has entries, so empty arrays are not
            /// emitted. Returns null when the params have no overrides at all.
            /// </summary>
            private static ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverrides BuildObjVarOverridesXML(DynamicObjectCreationParams _seedObjData)
            {
                if (_seedObjData.ObjVarOverrides != null)
                {
                    ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverrides objVarXML = new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverrides();

                    var stringvar = _seedObjData.ObjVarOverrides.Where(item => { return item.Value.UntypedValue is string; })
                        .Select(item => { 
                            return new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverridesStringVariable()
                                {
                                    Name = item.Key,
                                    Value = (string)item.Value.UntypedValue
                                };
                            });
                    
                    if (stringvar.Any()) objVarXML.StringVariable = stringvar.ToArray();

                    var doubvariable = _seedObjData.ObjVarOverrides.Where(item => { return item.Value.UntypedValue is double; })
                        .Select(item => {
                            return new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverridesDoubleVariable()
                                {
                                    Name = item.Key,
                                    Value = ((double)item.Value.UntypedValue).ToString()
                                };
                            });
                    if (doubvariable.Any()) objVarXML.DoubleVariable = doubvariable.ToArray();

                    var boolvariables = _seedObjData.ObjVarOverrides.Where(item => { return item.Value.UntypedValue is bool; })
                        .Select(item =>
                            {
                                return new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverridesBoolVariable()
                                {
                                    Name = item.Key,
                                    Value = ((bool)item.Value.UntypedValue).ToString()
                                };
                            });
                    if (boolvariables.Any()) objVarXML.BoolVariable = boolvariables.ToArray();

                    var locvariables = _seedObjData.ObjVarOverrides.Where(item => { return item.Value.UntypedValue is Vec3; })
                        .Select(item =>
                            {
                                return new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectObjVarOverridesLocVariable()
                                    {
                                      Name = item.Key,
                                      Value = LocOverrideToXMLStr((Vec3)item.Value.UntypedValue)
                                    };
                            });

                    if (locvariables.Any()) objVarXML.LocVariable = locvariables.ToArray();

                    return objVarXML;
                }
                return null;
            }

            /// <summary>
            /// Joins the components with commas, so (1.5, 0, 2) becomes "1.5,0,2". ReadObjVars
            /// splits on ',' and requires exactly three parts.
            /// </summary>
            private static string LocOverrideToXMLStr(Vec3 _loc)
            {
                return _loc.X.ToString() + "," + _loc.Y.ToString() + "," + _loc.Z.ToString();
            }

            /// <summary>
            /// Stores each shared-state entry as its name, its value's ToString text, and a type
            /// string from ObjectProvider. ReadSharedStateEntries hands the type and text to
            /// GetSharedObjectEntryValue to rebuild the typed value. Returns null when there are no
            /// overrides.
            /// </summary>
            private static ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectSharedStateOverrides BuildSharedStateOverridesXML(DynamicObjectCreationParams _seedData)
            {
                if (_seedData.SharedStateOverrides != null)
                {
                    return new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectSharedStateOverrides()
                    {
                        SharedStateEntry = _seedData.SharedStateOverrides.Select(item =>
                            {
                                return new ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectSharedStateOverridesSharedStateEntry()
                                    {
                                        name = item.Key,
                                        value = item.Value.UntypedValue.ToString(),
                                        type = ObjectProvider.GetSharedObjectEntryTypeStr(item.Value)
                                    };
                            }).ToArray()
                    };
                }
                return null;
            }

            /// <summary>
            /// Calls the Lua GetInitialSeedGroups function and uses only its first return value,
            /// and only when that is an array-style LuaTable. Non-string elements are skipped. Any
            /// other result yields an empty array.
            /// </summary>
            private static string[] GetInitialSeedGroups()
            {
                string[] groups = new string[0];
                object[] luaResults = LuaVM.ActiveVM.LuaCallFunc("GetInitialSeedGroups");
                if (luaResults != null && luaResults.Length > 0 && luaResults[0] is NLua.LuaTable && ((NLua.LuaTable)luaResults[0]).IsLuaArray())
                {
                    List<string> lGroups = new List<string>();
                    foreach (KeyValuePair<object, object> luaValue in (NLua.LuaTable)luaResults[0])
                    {
                        if (luaValue.Value is string)
                        {
                            lGroups.Add((string)luaValue.Value);
                        }
                    }
                    groups = lGroups.ToArray();
                }
                return groups;
            }

            /// <summary>
            /// Builds one dictionary of typed Lua values from the four override lists, read in the
            /// order double, string, bool, loc. A name may appear only once across all four lists,
            /// and a repeat throws. Parse failures from Convert surface as the conversion's
            /// exception.
            /// </summary>
            private static Dictionary<string, LuaTableItem> ReadObjVars(WorldTemplateObjectsGroupDynamicObjectObjVarOverrides _xmlElement)
            {
                Dictionary<string, LuaTableItem> objVars = new Dictionary<string, LuaTableItem>();
                if (_xmlElement.DoubleVariable != null)
                {
                    foreach (WorldTemplateObjectsGroupDynamicObjectObjVarOverridesDoubleVariable doubleVar in
                        _xmlElement.DoubleVariable)
                    {
                        if (objVars.Keys.Contains(doubleVar.Name))
                            throw new Exception("Duplicate ObjectVariable name in template");
                        objVars[doubleVar.Name] = LuaTableItem.Create<double>(Convert.ToDouble(doubleVar.Value));
                    }
                }

                if (_xmlElement.StringVariable != null)
                {
                    foreach (WorldTemplateObjectsGroupDynamicObjectObjVarOverridesStringVariable stringVar in
                        _xmlElement.StringVariable)
                    {
                        if (objVars.Keys.Contains(stringVar.Name))
                            throw new Exception("Duplicate ObjectVariable name in template");
                        objVars[stringVar.Name] = LuaTableItem.Create<string>(stringVar.Value);
                    }
                }

                if (_xmlElement.BoolVariable != null)
                {
                    foreach (WorldTemplateObjectsGroupDynamicObjectObjVarOverridesBoolVariable intVar in
                        _xmlElement.BoolVariable)
                    {
                        if (objVars.Keys.Contains(intVar.Name))
                            throw new Exception("Duplicate ObjectVariable name in template");
                        // Convert.ToBoolean accepts "True" and "False" in any letter case, which
                        // matches what BuildObjVarOverridesXML writes with bool.ToString.
                        objVars[intVar.Name] = LuaTableItem.Create<bool>(Convert.ToBoolean(intVar.Value));
                    }
                }

                if (_xmlElement.LocVariable != null)
                {
                    foreach (WorldTemplateObjectsGroupDynamicObjectObjVarOverridesLocVariable locVar in
                             _xmlElement.LocVariable)
                    {
                        if (objVars.Keys.Contains(locVar.Name))
                            throw new Exception("Duplicate ObjectVariable name in template");
                        // A loc value must be exactly three comma-separated numbers. Each part is
                        // parsed as a double and narrowed to float.
                        string[] loc = locVar.Value.Split(',');
                        if (loc.Length != 3)
                            throw new Exception("Malformed loc in LocVariable");
                        float[] locComps = loc.Select(comp => (float)Convert.ToDouble(comp)).ToArray();
                        objVars[locVar.Name] =
                            LuaTableItem.Create<Vec3>(new Vec3(locComps[0], locComps[1], locComps[2]));
                    }
                }


                return objVars;
            }

            /// <summary>
            /// Unlike ReadObjVars there is no duplicate check: a later entry with the same name
            /// overwrites the earlier one.
            /// </summary>
            private static Dictionary<string, LuaTableItem> ReadSharedStateEntries(ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectSharedStateOverrides _xmlElement)
            {
                Dictionary<string, LuaTableItem> sharedStateEntries = new Dictionary<string, LuaTableItem>();
                if (_xmlElement.SharedStateEntry != null)
                {
                    foreach (ShardsXML.SeedObject.WorldTemplateObjectsGroupDynamicObjectSharedStateOverridesSharedStateEntry stateEntry in _xmlElement.SharedStateEntry)
                    {
                        sharedStateEntries[stateEntry.name] = LuaTableItem.CreateDynamic(ObjectProvider.GetSharedObjectEntryValue(stateEntry.type, stateEntry.value));
                    }
                }
                return sharedStateEntries;
            }

            /// <summary>
            /// Returns null when the file has no group of that name, which lets LoadPrefab fall
            /// back to the default file.
            /// </summary>
            private static PrefabInfo LoadPrefabFromFile(FileInfo _fileInfo, string _prefabName)
            {
                List<DynamicObjectCreationParams> creates;
                Rect3 extents;
                if(LoadWorldTemplateObjectsGroupFromFile(_fileInfo, _prefabName, out creates, out extents))
                {
                    return new PrefabInfo { Creates = creates.ToArray(), Extents = extents };
                }
                return null;
            }

            private static List<DynamicObjectCreationParams> LoadSeedsFromFile(FileInfo _fileInfo, IEnumerable<string> _groups, out string[] _groupsLoaded)
            {
                return LoadWorldTemplateObjectsGroupsFromFile(_fileInfo, _groups, out _groupsLoaded);
            }

            /// <summary>
            /// Takes the first Extents element or Rect3.UnitCube, then appends each dynamic object
            /// to the caller's list. Each object is parsed from its creation string and tagged with
            /// the group name, the node name and the numeric Id. An Id that does not parse leaves
            /// SeedId at 0. Only the first element of each override array is read.
            /// </summary>
            private static void LoadWorldTemplateObjectsGroupNode(WorldTemplateObjectsGroup _groupXML, List<DynamicObjectCreationParams> _creates, out Rect3 _extents)
            {
                if (_groupXML.Extents != null && _groupXML.Extents != null && _groupXML.Extents.Length > 0)
                {
                    WorldTemplateObjectsGroupExtents extents = _groupXML.Extents[0];
                    _extents = new Rect3(extents.Rect);
                }
                else
                {
                    _extents = Rect3.UnitCube;
                }

                if (_groupXML.DynamicObject != null)
                {
                    foreach (WorldTemplateObjectsGroupDynamicObject dynamic_node in _groupXML.DynamicObject)
                    {
                        DynamicObjectCreationParams createParams = (DynamicObjectCreationParams)
                            ObjectHelpers.ParseCreateStringArgs(false, dynamic_node.ObjectCreationParams.Split(' '));
                        createParams.SeedGroup = _groupXML.Name;
                        createParams.SeedName = dynamic_node.Name;
                        Int32.TryParse(dynamic_node.Id, out createParams.SeedId);
                        if (dynamic_node.ObjVarOverrides != null && dynamic_node.ObjVarOverrides.Length > 0)
                        {
                            createParams.ObjVarOverrides = ReadObjVars(dynamic_node.ObjVarOverrides[0]);
                        }
                        if (dynamic_node.SharedStateOverrides != null && dynamic_node.SharedStateOverrides.Length > 0)
                        {
                            createParams.SharedStateOverrides = ReadSharedStateEntries(dynamic_node.SharedStateOverrides[0]);
                        }
                        _creates.Add(createParams);
                    }
                }
            }

            /// <summary>
            /// Loads only the first group whose name matches and returns true as soon as it has
            /// been read, or false when none matches. The out values are set before parsing so they
            /// are defined on a false return. Only XmlException is wrapped with the file path;
            /// other exceptions pass through as thrown.
            /// </summary>
            private static bool LoadWorldTemplateObjectsGroupFromFile(FileInfo _fileInfo, string _group, out List<DynamicObjectCreationParams> _creates, out Rect3 _extents)
            {
                _extents = Rect3.UnitCube;
                _creates = new List<DynamicObjectCreationParams>();
                XmlSerializer xml_serializer = new XmlSerializer(typeof(WorldTemplateObjects));
                try
                {

                    using (XmlReader xml_reader = XmlReader.Create(_fileInfo.OpenRead(), new XmlReaderSettings { CloseInput = true }))
                    {
                        WorldTemplateObjects world_objects_node = xml_serializer.Deserialize(xml_reader) as WorldTemplateObjects;
                        if (world_objects_node.Items != null)
                        {
                            foreach (WorldTemplateObjectsGroup group in
                                world_objects_node.Items.Select(item => { return item as WorldTemplateObjectsGroup; }).Where(item => { return item != null && item.Name != null && item.Name == _group; }))
                            {
                                LoadWorldTemplateObjectsGroupNode(group, _creates, out _extents);
                                return true;
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    throw new Exception("Error loading SeedObject XML file. " + _fileInfo.FullName,
                                        e);
                }
                return false;
            }

            /// <summary>
            /// Loads every group whose name is in _groups, in file order, into one combined list,
            /// and ignores their extents. A name that occurs twice in the file is loaded twice and
            /// listed twice in _groupsLoaded.
            /// </summary>
            private static List<DynamicObjectCreationParams> LoadWorldTemplateObjectsGroupsFromFile(FileInfo _fileInfo, IEnumerable<string> _groups, out string[] _groupsLoaded)
            {
                Rect3 dummyExtents;
                List<DynamicObjectCreationParams> creates = new List<DynamicObjectCreationParams>();
                List<String> groupsLoaded = new List<string>();
                XmlSerializer xml_serializer = new XmlSerializer(typeof(WorldTemplateObjects));
                try
                {

                    using (XmlReader xml_reader = XmlReader.Create(_fileInfo.OpenRead(), new XmlReaderSettings { CloseInput = true }))
                    {
                        WorldTemplateObjects world_objects_node = xml_serializer.Deserialize(xml_reader) as WorldTemplateObjects;
                        if (world_objects_node.Items != null)
                        {
                            foreach (WorldTemplateObjectsGroup group in
                                world_objects_node.Items.Select(item => { return item as WorldTemplateObjectsGroup; }).Where(item => { return item != null && item.Name != null && _groups.Contains(item.Name); }))
                            {
                                groupsLoaded.Add(group.Name);
                                LoadWorldTemplateObjectsGroupNode(group, creates, out dummyExtents);
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    throw new Exception("Error loading SeedObject XML file. " + _fileInfo.FullName,
                                        e);
                }
                _groupsLoaded = groupsLoaded.ToArray();
                return creates;
            }

            /// <summary>
            /// Counts the first matching group's DynamicObject entries, with 0 when it has none.
            /// Returns false with a count of 0 when no group matches.
            /// </summary>
            private static bool CountSeedsFromFile(FileInfo _fileInfo, string _group, out int _count)
            {
                XmlSerializer xml_serializer = new XmlSerializer(typeof(WorldTemplateObjects));
                using (XmlReader xml_reader = XmlReader.Create(_fileInfo.OpenRead(), new XmlReaderSettings { CloseInput = true }))
                {
                    WorldTemplateObjects world_objects_node = xml_serializer.Deserialize(xml_reader) as WorldTemplateObjects;
                    if (world_objects_node.Items != null)
                    {
                        foreach (WorldTemplateObjectsGroup group in
                            world_objects_node.Items.Select(item => { return item as WorldTemplateObjectsGroup; }).Where(item => { return item != null && item.Name != null && _group == item.Name; }))
                        {
                            _count = (group.DynamicObject != null) ? group.DynamicObject.Length : 0;
                            return true;
                        }
                    }
                }

                _count = 0;
                return false;
            }

            /// <summary>
            /// Maps each named group in the file to its exclude flag. Unnamed groups and non-group
            /// items are skipped.
            /// </summary>
            private static Dictionary<string, bool> GetAllSeedGroupsFromFile(FileInfo _fileInfo, bool _includeExcluded)
            {
                Dictionary<string, bool> namesDct = new Dictionary<string, bool>();
                XmlSerializer xml_serializer = new XmlSerializer(typeof(WorldTemplateObjects));
                using (XmlReader xml_reader = XmlReader.Create(_fileInfo.OpenRead(), new XmlReaderSettings { CloseInput = true }))
                {
                    WorldTemplateObjects world_objects_node = xml_serializer.Deserialize(xml_reader) as WorldTemplateObjects;
                    if (world_objects_node.Items != null)
                    {
                        foreach (WorldTemplateObjectsGroup group in
                            world_objects_node.Items.Select(item => item as WorldTemplateObjectsGroup).Where(item => item != null && item.Name != null))
                        {
                            bool isExcluded = IsGroupXMLExcluded(group);
                            // Dictionary.Add throws ArgumentException when the same group name
                            // appears twice in one file.
                            namesDct.Add(group.Name, isExcluded);
                        }
                    }
                }

                return namesDct;
            }

            /// <summary>
            /// A missing or unparsable Exclude value counts as not excluded. "true" and "True"
            /// exclude the group, while "yes" does not. SaveSeedGroupToFile writes bool.ToString
            /// text, which parses back.
            /// </summary>
            private static bool IsGroupXMLExcluded(WorldTemplateObjectsGroup _groupXML)
            {
                bool isExcluded = false;
                if (_groupXML.Exclude != null)
                {
                    Boolean.TryParse(_groupXML.Exclude, out isExcluded);
                }
                return isExcluded;
            }

            /// <summary>
            /// Writes tab-indented XML, creating the folder first when needed. StreamWriter(path)
            /// overwrites any existing file.
            /// </summary>
            private static void WriteXML(XmlSerializer ser, string path, object output)
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings {IndentChars = ("\t"), Indent = true};
                string folder = Path.GetDirectoryName(path);
                if( !Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                using (TextWriter textWriter = new StreamWriter(path))
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, xmlWriterSettings))
                    {
                        ser.Serialize(xmlWriter, output);
                    }
                }
            }
        }

        /// <summary>
        /// The current block of object ids from CharDB. A NextObjectId of 0 means no block has
        /// arrived yet. GetNextObjectId increments NextObjectId before returning it, so a block
        /// stored as Next=100 first hands out 101.
        /// </summary>
        public class ObjectIdPool
        {
            public ulong NextObjectId;

            public ulong LastObjectId;
        }

        /// <summary>
        /// One object as sent to or loaded from storage: its id and a copy of its component models.
        /// </summary>
        [ProtoContract]
        public class DBObject
        {
            [ProtoMember(1)]
            public ulong ObjectId;

            [ProtoMember(2)]
            public ObjectComponentModel[] ComponentModels;
        }

        /// <summary>
        /// The storage payload: the sent item first, followed by its contents in depth-first order.
        /// The loader relies on that order to relocate only the first entry.
        /// </summary>
        [ProtoContract]
        public class DBObjectList
        {
            [ProtoMember(1)]
            public DBObject[] DBObjects;
        }

        /// <summary>
        /// A pending permanent visual-state change waiting to go to clients.
        /// ResetPermanentObjectStates queues an entry with PermanentId 0 and state 0 after clearing
        /// all states.
        /// </summary>
        public struct PermanentObjectStateUpdate
        {
            public uint PermanentId;
            public byte StateIndex;
        }

        #endregion


        // Singleton
        private static ObjectDatabase instance = null;

        /// <summary>
        /// Set by Create and cleared by DestroyInstance.
        /// </summary>
        public static ObjectDatabase Instance
        {
            get { return instance; }
        }

        public override bool AllowSyncMessages
        {
            get { return true; }
        }

        /// <summary>
        /// Source of map data, region lookups, map extents and the SubRegionBounds used to filter
        /// everything loaded into this region.
        /// </summary>
        public WorldDataManager WorldDataManagerRef;

        public static string c_SPAWN_POSITION_TEMPLATE_ID = "spawn_position";

        /// <summary>
        /// The next permanent state slot, handed out by CreateObject. Initialize sizes
        /// permanentObjectStates from this counter, so every permanent must be created before that
        /// point. A permanent created later would hold an index past the end of the array, which
        /// HandleSetVisualStateRequest guards against.
        /// </summary>
        private uint permanentStateIndexCounter = 0;

        /// <summary>
        /// Every live dynamic object keyed by ObjectId. Permanents are not stored here.
        /// </summary>
        private CoreUtil.ExtendedDictionary<UInt64, ThreadSafeObjectHandle> masterObjectMap = new CoreUtil.ExtendedDictionary<UInt64, ThreadSafeObjectHandle>();
        /// <summary>
        /// Permanents keyed by PermanentId. Each entry's StateIndex is its slot in
        /// permanentObjectStates.
        /// </summary>
        private Dictionary<uint, PermanentObject> permanentObjects = new Dictionary<uint, PermanentObject>();
        /// <summary>
        /// One entry per permanent at its StateIndex, pairing the PermanentId with its current
        /// visual state byte, where 0 is the default.
        /// </summary>
        private ShardsMessages.RegionToClient.PermanentObjectStateUpdateData[] permanentObjectStates;
        /// <summary>
        /// Taken for reading in GetPermanentObjectBackupData and for writing in
        /// HandleSetVisualStateRequest.
        /// </summary>
        private ShardsReaderWriterLock permanentObjectStateLock = new ShardsReaderWriterLock();
        /// <summary>
        /// Changes batched for clients and flushed by DoUpdate no more than once per
        /// c_PERMANENT_STATE_UPDATE_FREQ_MS.
        /// </summary>
        private List<PermanentObjectStateUpdate> outgoingPermanentUpdates = new List<PermanentObjectStateUpdate>();
        /// <summary>
        /// Simulation time, in ms, of the last flush of permanent state changes.
        /// </summary>
        private ulong lastPermanentStateUpdate;
        private static ulong c_PERMANENT_STATE_UPDATE_FREQ_MS = 1000;

        /// <summary>
        /// Ids of destroyed objects that had a backup type. ValidateCreateParams refuses to create
        /// anything inside a container listed here, and AddObject removes an id again when an
        /// object with that id is added back.
        /// </summary>
        public HashSet<UInt64> DeletedObjectIDs = new HashSet<ulong>();

        private ObjectIdPool objectIdPool = new ObjectIdPool();
        /// <summary>
        /// Low-water mark for the id block. Example: Last=5000 and Next=3500 leave 1500, below
        /// 2000, so GetNextObjectId requests a new block once, before the current one runs out.
        /// </summary>
        private static uint c_MIN_OBJECTID_POOL_SIZE = 2000;

        /// <summary>
        /// Placeholder size. Initialize replaces it with one sized to the map extents.
        /// </summary>
        private WorldObjectPositionCache worldObjectPositionCache = new WorldObjectPositionCache(1024, 1024);

        public ThreadShutdownState ShutdownState = new ThreadShutdownState();


        private string logScopeName = ShardEngineDebug.GetCurrentScope();

        /// <summary>
        /// Tag string mapped to the handles whose Base component carries that tag. GetAttachedUsers
        /// reads the "AttachedUser" set to find connected players.
        /// </summary>
        private ThreadSafeDictionary<string, HashSet<ThreadSafeObjectHandle>> objectTagMap = new ThreadSafeDictionary<string, HashSet<ThreadSafeObjectHandle>>();

        /// <summary>
        /// 0 means this world has not been seeded. The value is restored from the backup and
        /// becomes 1 after LoadSeeds runs.
        /// </summary>
        int seedObjectVersion = 0;

        public int SeedObjectVersion
        {
            get { return seedObjectVersion; }
        }

        /// <summary>
        /// Spawn requests held while no object id is available, replayed in arrival order by
        /// DoUpdate.
        /// </summary>
        Queue<SpawnObjectRequest> spawnRequestQueue = new Queue<SpawnObjectRequest>();

        #region Singleton Setup functions

        /// <summary>
        /// Replaces any existing instance without shutting it down. Initialize then performs all
        /// loading and starts the simulation before Create returns.
        /// </summary>
        public static ObjectDatabase Create(WorldDataManager _worldDataManagerRef)
        {
            instance = new ObjectDatabase(_worldDataManagerRef);
            instance.Initialize();
            return instance;
        }

        /// <summary>
        /// Flags shutdown and runs DoShutdown synchronously on the calling thread. Does nothing
        /// when there is no instance or shutdown has already completed.
        /// </summary>
        public static void ShutdownInstance()
        {
            if (instance != null)
            {
                if (!instance.ShutdownState.ShutdownComplete)
                {
                    instance.ShutdownState.ShouldShutdown = true;
                    instance.DoShutdown();
                }
            }
        }

        /// <summary>
        /// Throws unless shutdown has completed, so ShutdownInstance has to run first.
        /// </summary>
        public static void DestroyInstance()
        {
            if (instance != null)
            {
                if (!instance.ShutdownState.ShutdownComplete)
                {
                    throw new ShardsException("[ObjectDatabase::DestroyInstance] You must first complete the shutdown process!");
                }
                instance = null;
            }
        }

        /// <summary>
        /// Registers one handler per message type. DoUpdate calls ProcessMessages each frame to
        /// handle queued messages, so the handlers run on the thread that drives DoUpdate.
        /// </summary>
        public ObjectDatabase(WorldDataManager _worldDataManagerRef)
        {
            WorldDataManagerRef = _worldDataManagerRef;

            RegisterHandler(typeof(ReadObjectRequest), HandleReadObjectRequest);
            RegisterHandler(typeof(SpawnObjectRequest), HandleSpawnObjectRequest);
            RegisterHandler(typeof(SpawnSavedCharacterRequest), HandleSpawnSavedCharacterRequest);
            RegisterHandler(typeof(SpawnCopiedObjectRequest), HandleSpawnCopiedObjectRequest);
            RegisterHandler(typeof(DestroyObjectRequest), HandleDestroyObjectRequest);
            RegisterHandler(typeof(DestroyAllObjectsRequest), HandleDestroyAllObjectsRequest);
            RegisterHandler(typeof(EditorCommandReloadRequest), HandleEditorReloadScriptRequest);
            RegisterHandler(typeof(LoadSeedsRequest), HandleLoadSeedsRequest);
            RegisterHandler(typeof(CreatePrefabRequest), HandleCreatePrefabRequest);
            RegisterHandler(typeof(ResetPermanentObjectRequest), HandleResetPermanentObjectRequest);
            RegisterHandler(typeof(EditorCommandShutdownRequest), HandleShutdownRequest);
            RegisterHandler(typeof(BroadcastObjectUpdateToUsersRequest), HandleBroadcastObjectUpdateRequest);
            RegisterHandler(typeof(UpdateWorldObjectCacheRequest), HandleUpdateWorldObjectCacheRequest);
            RegisterHandler(typeof(SetVisualStateRequest), HandleSetVisualStateRequest);
            RegisterHandler(typeof(SaveCharacterBackupRequest), HandleSaveCharacterBackupRequest);
            RegisterHandler(typeof(UpdateObjectTagRequest), HandleUpdateObjectTagRequest);
            RegisterHandler(typeof(SendItemToStorageRequest), HandleSendItemToStorageRequest);
            RegisterHandler(typeof(LoadItemFromStorageRequest), HandleLoadItemFromStorageRequest);
        }

        #endregion

        /// <summary>
        /// The steps are ordered by dependency. The procedural map is generated before
        /// WorldDataManagerRef.Load and before LoadPermanents checks for a generator. World data
        /// loads before the subregion check and before the position cache is sized. Static
        /// collision loads before permanents add their bounds. All permanents exist before the
        /// state array is sized. Backup objects load before seeds are queued, and BeginSimulation
        /// runs last.
        /// </summary>
        public void Initialize()
        {
            // Generate the a map using the procedural map generator when creating the
            // template
            if (GameplayModule.ServerInstance.Settings.IsProceduralMap)
            {
                MapSettings mapSettings = GameplayModule.ServerInstance.Settings.MapSettings;
                
                ShardEngineDebug.DebugLog(TraceEventType.Information, 
                    "[GameplaySimulation] Generating Procedural Map: " + (string.IsNullOrEmpty(mapSettings._Preset) ? "Default" : mapSettings._Preset));

                GameplayModule.MapGenerator = new CoreUtil.MapGen.Generator();
                GameplayModule.MapGenerator.Init(GameplayModule.ServerInstance.Settings.MapSettings);
                ShardEngineDebug.DebugLog(TraceEventType.Information, GameplayModule.MapGenerator.Generate());
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Procedural Map Generation Complete.");
            }


            WorldDataManagerRef.Load();

            // A configured subregion name that the map data lacks stops start-up with an
            // exception.
            if (GameplayModule.ServerInstance.Settings.Subregion != null 
                && GameplayModule.ServerInstance.Settings.Subregion != "" 
                && (WorldDataManagerRef.GetRegion(GameplayModule.ServerInstance.Settings.SubregionGameRegionName) == null))
            {
                throw new ShardsException("Subregion specified in config but does not exist in mapdata!");
            }

            // The cache is sized from the map's X and Z extents, cast to uint.
            worldObjectPositionCache = new WorldObjectPositionCache((uint)WorldDataManagerRef.MapExtents.X, (uint)WorldDataManagerRef.MapExtents.Z);

            ObjectThreadPool.Initialize();

            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Loading Static Collision");
            // With a subregion, static collision is limited to its outer bounds. A null value
            // loads collision for the whole map.
            AARect2? collisionMapBounds = null;
            if (WorldDataManagerRef.SubRegionBounds != null)
            {
                collisionMapBounds = WorldDataManagerRef.SubRegionBounds.OuterBounds;
            }

            GameplayCollision.LoadStaticCollisionMap(collisionMapBounds);

            GlobalGameplayRecord globalBackupData;
            if (!GameplayModule.ServerInstance.Settings.EditMode)
            {
                // Edit mode skips permanents, the backup and seeding altogether.
                SeedObjectParser.LoadPermanents(this);
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Loading objects from backup...");
                // Fills masterObjectMap with saved objects and restores the id block when the
                // backup has one. Their components are not started until BeginSimulation.
                globalBackupData = LoadFromBackup();
                seedObjectVersion = globalBackupData.SeedObjectVersion;

                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Loaded backup data - NextObjectId: " + objectIdPool.NextObjectId);
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Begin processing seed objects (" + GameplayModule.ServerInstance.Settings.WorldName + "), Version: " + seedObjectVersion);
                // Seeds are only queued here. The version is stored as 1 at once, although the
                // objects spawn in later frames once ids are available.
                seedObjectVersion = SeedObjectParser.LoadSeeds(this, seedObjectVersion);
            } else {
                // An empty record: every permanent starts in state 0, and the id pool keeps
                // NextObjectId 0 until CharDB supplies a block.
                globalBackupData = new GlobalGameplayRecord {
                    SeedObjectVersion = 0,
                    NextObjectId = 0,
                    LastObjectId = 0,
                    PermanentStates = new byte[0],
                    PermanentIds = new uint[0]
                };
            }
            // SET UP INITIAL PERMANENT OBJECT STATES
            permanentObjectStates = new PermanentObjectStateUpdateData[permanentStateIndexCounter];
            UInt32 unpackedIndex = 0;

            // Visiting permanents in StateIndex order writes entry k at slot k, because indices
            // run from 0 to n-1 without gaps. Example: permanents 7, 3 and 9 created in that order
            // get indices 0, 1 and 2, so the array holds them as 7, 3, 9.
            foreach (KeyValuePair<uint, PermanentObject> permanentObjPair in permanentObjects.OrderBy(item => { return item.Value.StateIndex; }))
            {
                byte state = 0;
                // Permanents missing from the backup start in state 0.
                int backupIndex = Array.IndexOf(globalBackupData.PermanentIds, permanentObjPair.Key);
                if (backupIndex >= 0)
                {
                    state = globalBackupData.PermanentStates[backupIndex];
                }
                permanentObjectStates[unpackedIndex] = new PermanentObjectStateUpdateData()
                {
                    PermanentId = permanentObjPair.Key,
                    StateIndex = state
                };
                // CreateObject added collision for the default state, so a restored non-default
                // state has its collision moved from state 0 to the restored one.
                if (state != 0)
                {
                    UpdateCollisionForPermanent(permanentObjPair.Value, 0, state);
                }
                ++unpackedIndex;
            }

            // Update user object update range if its overridden by current region
            float newUserUpdateRange = GetDefaultUserUpdateRangeForRegion();
            // -1 from GetDefaultUserUpdateRangeForRegion means no override, leaving the user
            // update range as it was.
            if (newUserUpdateRange != -1f)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Setting custom user object update range of:" + newUserUpdateRange);
                // A static value, so the override applies to every user on this server.
                User.c_defaultUpdateRange = newUserUpdateRange;
            }

            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Begin simulation.");
            BeginSimulation();
        }

        /// <summary>
        /// Calls the Lua GetInitialUserUpdateRange function and parses the text of its first result
        /// as a float. Lua errors, a null first result or unparsable text all log or fall through
        /// to -1. A script that returns -1 is treated the same as no override.
        /// </summary>
        private float GetDefaultUserUpdateRangeForRegion()
        {
            try
            {
                object[] result = LuaVM.ActiveVM.LuaCallFunc("GetInitialUserUpdateRange");
                float newRange;
                if (result != null && result.Length > 0 && Single.TryParse(result[0].ToString(), out newRange))
                {
                    return newRange;
                }
            }
            catch (Exception e)
            {
                ShardEngineDebug.LogException(e);
            }
            return -1;
        }

        public int GetObjectCount()
        {
            // Counts dynamic objects only, since permanents are not in the master map.
            return masterObjectMap.Count();
        }

        /// <summary>
        /// Objects without a Base component model are logged with their component types and
        /// skipped. For a duplicate id the object already in the map is kept, and both copies are
        /// logged with template, container and topmost owner details. The rest get their shared
        /// properties refreshed and are added without starting components. The id block is taken
        /// from the backup only when its NextObjectId is nonzero.
        /// </summary>
        public GlobalGameplayRecord LoadFromBackup()
        {
            foreach (ThreadSafeObjectHandle objectHandle in WorldStateManager.Instance.GetBackupObjects())
            {
                if (!objectHandle.HasComponentModelCategory(ObjectComponentModel.Category.Base))
                {
                    string msg = ("[ObjectDatabase::LoadFromBackup] Object is missing its base component model, object id: " + objectHandle.ObjectId);
                    foreach (Type type in objectHandle.GetComponentTypes())
                    {
                        msg += "\n\tComponent Type: " + type.ToString();
                    }
                    ShardEngineDebug.DebugLog(TraceEventType.Error, msg);
                    continue;
                }

                if (masterObjectMap.ContainsKey(objectHandle.ObjectId))
                {
                    // Duplicate object found in the backup
                    ThreadSafeObjectHandle topmostObj = ObjectHelpers.GetTopmostContainer(objectHandle);

                    string containerInfo = "";
                    if (topmostObj != null)
                    {
                        User u = topmostObj.GetAttachedUser();
                        if (u != null)
                        {
                            string userId = null;
                            UInt64 charId = 0;

                            u.GetUserIdCharacterId(ref userId, ref charId);
                            containerInfo = ("ID: " + topmostObj.ObjectId + " AttachedUser: " + userId + " CharID: " + charId);
                        } else {
                            containerInfo = "ID: " + topmostObj.ObjectId;
                        }
                    }

                    ThreadSafeObjectHandle originalHandle;
                    masterObjectMap.TryGet(objectHandle.ObjectId, out originalHandle);

                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[DUPLICATE] Original Object Id: " + originalHandle.ObjectId
                                                + " Template: " + ObjectHelpers.GetCreationTemplate(originalHandle)
                                                + " ContainerId: " + ObjectHelpers.GetContainerId(originalHandle));

                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[DUPLICATE] Duplicate Object Id: " + objectHandle.ObjectId
                                                + " Template: " + ObjectHelpers.GetCreationTemplate(objectHandle)
                                                + " ContainerId: " + ObjectHelpers.GetContainerId(objectHandle)
                                                + " Topmost: " + containerInfo);


                } else {
                    ObjectProvider.UpdateSharedObjectProperties(objectHandle);
                    // AddObject with _calcSubNodes false. Its Created broadcast reaches whichever
                    // users are attached at that moment.
                    AddObject(objectHandle, false);
                }
            }

            GlobalGameplayRecord backupData;
            WorldStateManager.Instance.GetGlobalBackupData(out backupData);
            // A zero NextObjectId leaves the pool untouched, so the region waits in DoUpdate for a
            // block from CharDB.
            if (backupData.NextObjectId != 0)
            {
                objectIdPool.NextObjectId = backupData.NextObjectId;
                objectIdPool.LastObjectId = backupData.LastObjectId;
            }
            return backupData;
        }

        /// <summary>
        /// Checks every loaded object first. Objects with a container loop, or whose container is
        /// missing or already rejected, are collected and destroyed after the pass. The others
        /// start their components and are registered in the container cache, the position cache and
        /// the tag map. Finally a cluster_controller is queued for spawning when that template
        /// exists and no such object is present.
        /// </summary>
        public void BeginSimulation()
        {
            HashSet<ulong> invalidObjects = new HashSet<ulong>();

            masterObjectMap.ForEach(item =>
            {
                if (item.Value.CheckInfiniteRecursion())
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectHelpers::GetTopmostContainer] Destroying infinite recursion object " + item.Value.ObjectId);
                    invalidObjects.Add(item.Key);
                    return;
                }

                ulong containerId = item.Value.GetContainerId();
                // A child visited before its container is rejected is still removed, because
                // DestroyObject on the container destroys its contents as well.
                if (containerId != 0 && (!masterObjectMap.ContainsKey(containerId) || invalidObjects.Contains(containerId)))
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectHelpers::GetTopmostContainer] Destroying object with missing parent container. " + item.Value.ObjectId + " ContainerId: " + containerId);
                    invalidObjects.Add(item.Key);
                    return;
                }

                item.Value.StartComponentInstances(true); //Start all the components for the object
                ContainerComponentModel.AddToContainerCache(item.Value);
                worldObjectPositionCache.UpdateObjectPosition(item.Value, false);
                AddToTagMap(item.Value);
            });

            foreach (ulong id in invalidObjects)
            {
                // Destroyed immediately and with script notifications.
                DestroyObject(id, true, true);
            }

            if (ObjectProvider.TemplateIds.Contains("cluster_controller"))
            {
                if (Search(new TemplateSearcher("cluster_controller"), null).FirstOrDefault() == null)
                {
                    // Queued rather than created, so it gets an id through the normal spawn path
                    // once a block is available.
                    EnqueueMessage(new SpawnObjectRequest
                    {
                        CreateParams = new DynamicObjectCreationParams
                        {
                            TemplateId = "cluster_controller", Position = new Vec3(0.1, 0.1, 0.1)
                        }
                    }, true);
                }
            }
        }

        /// <summary>
        /// Looks up dynamic objects only. The handle is null on a miss.
        /// </summary>
        public bool TryGetObjectById(UInt64 _objectId, out ThreadSafeObjectHandle _tsObjectCont)
        {
            if (masterObjectMap.TryGet(_objectId, out _tsObjectCont))
            {
                return true;
            }
            _tsObjectCont = null;
            return false;
        }

        #region Permanent Object Functions

        /// <summary>
        /// Returns the PermanentObject.Empty value rather than null for an unknown id.
        /// </summary>
        public PermanentObject GetPermanentObject(uint _permanentId)
        {
            if (permanentObjects.ContainsKey(_permanentId))
            {
                return permanentObjects[_permanentId];
            }
            return PermanentObject.Empty;
        }

        /// <summary>
        /// Turns the stored state byte into a name through ObjectProvider, using the object's
        /// client id and asset bundle. Returns "Default" for an unknown permanent.
        /// </summary>
        public string GetPermanentObjectState(uint _permanentId)
        {
            PermanentObject perm;
            if (permanentObjects.TryGetValue(_permanentId, out perm))
            {
                byte state = permanentObjectStates[perm.StateIndex].StateIndex;
                return ObjectProvider.GetVisualStateName(perm.ClientId, perm.CustomAssetBundle, state);
            }
            return "Default";
        }

        /// <summary>
        /// A lazy iterator that scans permanentObjects only as the caller enumerates. object.Equals
        /// compares the boxed values with their types, so an int 1 does not match a double 1.0.
        /// </summary>
        public IEnumerable<PermanentObject> GetPermanentObjectsBySharedStateEntry(string _sharedStateName, object _sharedStateValue)
        {
            foreach (var perm in permanentObjects.Values)
            {
                if (object.Equals(ObjectProvider.GetStateEntryForClientId(perm.ClientId, perm.CustomAssetBundle, _sharedStateName), _sharedStateValue))
                {
                    yield return perm;
                }
            }
        }

        /// <summary>
        /// Returns a new array of the same length filled from the state slots, so reassigning slots
        /// in the copy leaves the database's array unchanged.
        /// </summary>
        public PermanentObjectStateUpdateData[] GetPermanentObjectStates()
        {
            ShardsMessages.RegionToClient.PermanentObjectStateUpdateData[] returnData = new PermanentObjectStateUpdateData[permanentObjectStates.Length];
            permanentObjectStates.CopyTo(returnData, 0);
            return returnData;
        }

        /// <summary>
        /// Ids and states both come out in ascending PermanentId order, so the two arrays pair up
        /// by position. Initialize reads
        /// the arrays back by finding each id in PermanentIds and taking the state at the same
        /// position.
        /// </summary>
        public void GetPermanentObjectBackupData(out uint[] _permanentIds, out byte[] _permanentStates)
        {
            _permanentIds = permanentObjects.Select(item => { return item.Key; })
                .OrderBy(item => { return item; }).ToArray();
            // Only the state read is under the read lock. The ids above are read from
            // permanentObjects without it.
            permanentObjectStateLock.EnterReadLock();
            _permanentStates = new byte[permanentObjectStates.Length];
            _permanentStates = permanentObjectStates.OrderBy(item => item.PermanentId).Select(item => { return item.StateIndex; }).ToArray();
            permanentObjectStateLock.ExitReadLock();
        }

        /// <summary>
        /// For each slot with a non-zero state, finds the permanent that owns the slot, moves its
        /// collision from that state back to state 0, and then zeroes the slot. Clients get a
        /// single entry with PermanentId 0 rather than one entry per object.
        /// </summary>
        public void ResetPermanentObjectStates()
        {
            for( int permanentStateIndex = 0; permanentStateIndex < permanentObjectStates.Length; permanentStateIndex++)
            {
                if (permanentObjectStates[permanentStateIndex].StateIndex != 0)
                {
                    // remove old state from collision map
                    PermanentObject objRef = permanentObjects.Values.First(item => (long)item.StateIndex == permanentStateIndex);
                    UpdateCollisionForPermanent(objRef, permanentObjectStates[permanentStateIndex].StateIndex, 0);
                }
                permanentObjectStates[permanentStateIndex].StateIndex = 0;
            }

            outgoingPermanentUpdates.Add(new PermanentObjectStateUpdate { PermanentId = 0 } );
        }

        #endregion

        #region Object Database Management Functions

        /// <summary>
        /// Reads both fields under the pool lock so the pair is consistent.
        /// </summary>
        public void GetObjectIdPool(out ulong _nextObjectId, out ulong _lastObjectId)
        {
            lock (objectIdPool)
            {
                _nextObjectId = objectIdPool.NextObjectId;
                _lastObjectId = objectIdPool.LastObjectId;
            }
        }

        /// <summary>
        /// Replaces the block rather than extending it, so ids left in the old block are dropped.
        /// Clearing newIdPoolRequested lets the next low-water crossing send another request.
        /// </summary>
        public void UpdateObjectIdPool(ulong _nextObjectId, ulong _lastObjectId)
        {
            lock (objectIdPool)
            {
                objectIdPool.NextObjectId = _nextObjectId;
                objectIdPool.LastObjectId = _lastObjectId;
                newIdPoolRequested = false;

                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[ObjectDatabase::UpdateObjectIdPool] Recieved new object id pool.  NextObjectId: " + objectIdPool.NextObjectId);
            }
        }

        #endregion

        #region Thread Loop Functions

        /// <summary>
        /// One frame. Nothing runs, including message handling, until an id block is available.
        /// After that the steps run in order: position cache update, throttled permanent-state
        /// flush, message processing, replay of queued spawns while ids last, and the object thread
        /// pool.
        /// </summary>
        public void DoUpdate()
        {
            if (WaitForAvailableObjectIds())
            {
                using (new FrameTimeScope("ObjectDatabase"))
                {
                    using (new FrameTimeScope("WorldObjectPositionCache"))
                    {
                        worldObjectPositionCache.Update();
                    }

                    using (new FrameTimeScope("OutgoingPermanentUpdates"))
                    {
                        // Example: a last flush at 5000 ms with a frequency of 1000 means the next
                        // flush happens at or after 6000 ms, and every change queued in between
                        // goes out in that one batch.
                        if (outgoingPermanentUpdates.Count > 0 &&
                            ShardsSimulationTime.TimeMS >= lastPermanentStateUpdate + c_PERMANENT_STATE_UPDATE_FREQ_MS)
                        {
                            lastPermanentStateUpdate = ShardsSimulationTime.TimeMS;
                            PermanentObjectStateUpdate[] updates = outgoingPermanentUpdates.ToArray();
                            // The list is swapped for a new one rather than cleared, because the
                            // array built from it is shared by the messages sent to every user.
                            outgoingPermanentUpdates = new List<PermanentObjectStateUpdate>();
                            foreach (User u in GetAttachedUsers())
                            {
                                u.EnqueueMessage(new PermanentObjectStateUpdateMessage { PermanentObjectStateUpdates = updates }); 
                            }
                        }
                    }

                    using (new FrameTimeScope("ProcessMessages"))
                    {
                        //----------------
                        // PROCESS Query messages.
                        int processedMessages = ProcessMessages();
                        // A count of exactly 1000 is logged as a warning that the per-frame
                        // message cap was reached.
                        if (processedMessages == 1000)
                        {
                            ShardEngineDebug.DebugLog(TraceEventType.Warning, "[ObjectDatabase::ThreadProc] Messages capped out: " +
                                                      processedMessages);
                        }
                    }

                    // Stops as soon as ids run out, leaving the remaining requests queued for a
                    // later frame.
                    while (spawnRequestQueue.Count > 0 && HasAvailableObjectIds())
                    {
                        DoSpawnRequest(spawnRequestQueue.Dequeue());
                    }

                    using (new FrameTimeScope("ObjectThreadPool"))
                    {
                        //Wake up the object threads.
                        ObjectThreadPool.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Flags every object, then pumps the object thread pool until no object is both unfinished
        /// and assigned to a thread. Objects without a thread do not hold shutdown up. The pool is
        /// shut down and the state is marked complete only after that.
        /// </summary>
        public void DoShutdown()
        {
            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[ObjectDatabase::ThreadProc] Signalling all objects to shutdown");
            //Kill everything
            masterObjectMap.ForEach(item => { item.Value.ShouldShutdown = true; });

            //Wait until everything is finished.
            while (masterObjectMap.Any(item => !item.Value.ShutdownComplete && item.Value.Instance.AssignedThread != null))
            {
                ObjectThreadPool.Update();
            }
            ObjectThreadPool.Shutdown();
            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[ObjectDatabase::ThreadProc] Shutdown complete");

            ShutdownState.ShutdownComplete = true;
        }

        #endregion

        #region Message Handler Functions

        /// <summary>
        /// Replies with Success false and a null object on a miss. No reply is sent when the
        /// request has no listener.
        /// </summary>
        private void HandleReadObjectRequest(SubmoduleMessage _message)
        {
            ReadObjectRequest request = _message as ReadObjectRequest;
            ThreadSafeObjectHandle readContainer;
            bool readSuccess = TryGetObjectById(request.ObjectId, out readContainer);

            ReadObjectResponse response = new ReadObjectResponse
                {Success = readSuccess, ResultObject = readContainer}; 

            if (request.ResponseListener != null)
            {
                request.ResponseListener.EnqueueMessage(response);
            }
        }

        private void HandleSpawnObjectRequest(SubmoduleMessage _message)
        {
            SpawnObjectRequest request = _message as SpawnObjectRequest;

            // Without ids, the request waits in spawnRequestQueue, and DoUpdate replays it once
            // ids return.
            if (!HasAvailableObjectIds())
            {
                spawnRequestQueue.Enqueue(request);
                return;
            }
            DoSpawnRequest(request);
        }

        /// <summary>
        /// Throws for permanent params and ignores params that are not dynamic. A reply goes only
        /// to a successful spawn, to ResponseObj when set and otherwise to the user with the given
        /// session id. So a sent reply has Success true and the new id, while failed spawns get no
        /// reply.
        /// </summary>
        private void DoSpawnRequest(SpawnObjectRequest _request)
        {
            if (_request.CreateParams.IsPermanent)
            {
                throw new Exception("Permanent objects can not be spawned dynamically!");
            }
            DynamicObjectCreationParams createParams = _request.CreateParams as DynamicObjectCreationParams;
            if (createParams != null)
            {
                ThreadSafeObjectHandle createdContainer = CreateDynamic(createParams);
                bool createSuccess = (createdContainer != null);
                
                if (createdContainer != null)
                {
                    if (_request.ResponseObj != null || _request.ResponseUserSessionId != null)
                    {
                        //Send the response
                        SpawnObjectResponse response = new SpawnObjectResponse
                        {
                            EventIdentifier = _request.EventIdentifier,
                            ExtraEventArgs = _request.ExtraEventArgs,
                            Success = createSuccess,
                            ObjectId = (ulong)(createSuccess ? createdContainer.ObjectId : 0)
                        }; 

                        if (_request.ResponseObj != null)
                        {
                            _request.ResponseObj.EnqueueInstanceMessage(response);
                        }
                        else if (_request.ResponseUserSessionId != null)
                        {
                            User user = User.GetUser(_request.ResponseUserSessionId);
                            if (user != null)
                            {
                                user.EnqueueMessage(response);
                            }
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Creates with _calcSubNodes true, then starts the new object's components and sends the
        /// container event for it.
        /// </summary>
        private ThreadSafeObjectHandle CreateDynamic(DynamicObjectCreationParams _createParams)
        {
            ThreadSafeObjectHandle resultObj = null;
            if (CreateObject(_createParams, true, out resultObj) && resultObj != null)
            {
                resultObj.StartComponentInstances(false);
                HandleSpawnNotify(resultObj);
            }
            return resultObj;
        }

        /// <summary>
        /// The first handle in CharacterObjects is the player. When the request supplies a region
        /// start position it is used and the move counts as a world change. Otherwise the player
        /// moves only when it last played in a different world, and then the Lua spawn position is
        /// used.
        /// </summary>
        private void HandleSpawnSavedCharacterRequest(SubmoduleMessage _message) {
            SpawnSavedCharacterRequest spawnCharRequest = _message as SpawnSavedCharacterRequest;
            // Enumerable.First throws InvalidOperationException on an empty list.
            ThreadSafeObjectHandle playerObjectHandle = spawnCharRequest.CharacterObjects.First();

            bool needsWorldChange = false;
            
            Vec3 spawnLoc = Vec3.Zero;
            float facing = 0;

            if (spawnCharRequest.UseRegionStartPos)
            {
                needsWorldChange = true;
                spawnLoc = spawnCharRequest.RegionStartPos;
                facing = spawnCharRequest.RegionStartFacing;
            }
            else
            {
                playerObjectHandle.ExecuteReadOnly<MobileComponentModel>(model =>
                    {
                        // Example: LastWorld "A" on world "B" gives true. An empty or null
                        // LastWorld gives false, so the player keeps its saved position.
                        needsWorldChange = model.LastWorld != "" 
                            && model.LastWorld != null 
                            && GameplayModule.ServerInstance.Settings.WorldName != model.LastWorld;
                    });

                if (needsWorldChange)
                {
                    spawnLoc = GetPlayerSpawnPosition(playerObjectHandle, out facing);
                }
            }
            
            // Holds the ids of character objects skipped as duplicates, so the later container
            // caching and owned-object replies leave them out.
            HashSet<UInt64> createdObjects = new HashSet<UInt64>();

            foreach (ThreadSafeObjectHandle characterObject in spawnCharRequest.CharacterObjects)
            {
                if (masterObjectMap.ContainsKey(characterObject.ObjectId))
                {
                    // Duplicate object found among the character objects
                    ThreadSafeObjectHandle topmostObj = ObjectHelpers.GetTopmostContainer(characterObject);
                    string containerInfo = "";
                    if (topmostObj != null)
                    {
                        User u = topmostObj.GetAttachedUser();
                        if (u != null)
                        {
                            string userId = null;
                            UInt64 charId = 0;

                            u.GetUserIdCharacterId(ref userId, ref charId);
                            containerInfo = ("ID: " + topmostObj.ObjectId + " AttachedUser: " + userId + " CharID: " + charId);
                        } else {
                            containerInfo = "ID: " + topmostObj.ObjectId;
                        }
                    }

                    ThreadSafeObjectHandle originalHandle;
                    masterObjectMap.TryGet(characterObject.ObjectId, out originalHandle);

                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[DUPLICATE] Original Object Id: " + originalHandle.ObjectId
                                                + " Template: " + ObjectHelpers.GetCreationTemplate(originalHandle)
                                                + " ContainerId: " + ObjectHelpers.GetContainerId(originalHandle));

                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[DUPLICATE] Duplicate Object Id: " + characterObject.ObjectId
                                                + " Template: " + ObjectHelpers.GetCreationTemplate(characterObject)
                                                + " ContainerId: " + ObjectHelpers.GetContainerId(characterObject)
                                                + " Topmost: " + containerInfo);

                    createdObjects.Add(characterObject.ObjectId);
                }
                else
                {
                    // Unlike LoadFromBackup, each new character object joins the CHARACTER backup
                    // and starts its components immediately.
                    ObjectProvider.UpdateSharedObjectProperties(characterObject);
                    AddObject(characterObject, false);
                    characterObject.AddToBackup(ObjectModel.BackupType.CHARACTER);
                    characterObject.StartComponentInstances(true);
                }
            }

            // Every object after the player that is not inside a container. These top-level owned
            // objects move with the player and are each reported as "OwnedObject".
            List<ThreadSafeObjectHandle> itemObjects = spawnCharRequest.CharacterObjects.Skip(1).Where(objHandle => { return !ObjectHelpers.IsInContainer(objHandle, false); }).ToList();
            foreach (ThreadSafeObjectHandle characterObject in spawnCharRequest.CharacterObjects)
            {
                if (!createdObjects.Contains(characterObject.ObjectId))
                {
                    ContainerComponentModel.AddToContainerCache(characterObject);
                }
            }

            // Make sure our AccountProperty component is updated with the latest data before we send anything to the player
            playerObjectHandle.AddComponent(new AccountPropComponentModel() { AccountProperties = playerObjectHandle.GetAttachedUser().AccountProperties });

            //Send the response
            User playerUser = User.GetUser(spawnCharRequest.ResponseUserSessionId);
            if (playerUser != null)
            {
                // The player gets "PlayerSpawn" first, then one "OwnedObject" reply per top-level
                // item that was not a duplicate. Nothing is sent when the session's user is gone.
                playerUser.EnqueueMessage(new SpawnObjectResponse { Success = true, ObjectId = playerObjectHandle.ObjectId, EventIdentifier = "PlayerSpawn" });

                // Send the player a create message for each owned object
                foreach (ThreadSafeObjectHandle itemObjHandle in itemObjects)
                {
                    if (!createdObjects.Contains(itemObjHandle.ObjectId))
                    {
                        playerUser.EnqueueMessage(new SpawnObjectResponse { Success = true, ObjectId = itemObjHandle.ObjectId, EventIdentifier = "OwnedObject" });
                    }
                }
            }

            // The world change is queued before the move on each object. Only the player's move
            // carries ForcePlayer.
            if (needsWorldChange)
            {
                playerObjectHandle.EnqueueInstanceMessage(new ChangeWorldRequest { WorldName = GameplayModule.ServerInstance.Settings.WorldName });
                playerObjectHandle.EnqueueInstanceMessage(new MobilePositionComponentUpdateRequest { Origin = spawnLoc, FacingAngle = facing, Path = null, ForcePlayer = true });

                foreach (ThreadSafeObjectHandle item in itemObjects)
                {
                    item.EnqueueInstanceMessage(new ChangeWorldRequest { WorldName = GameplayModule.ServerInstance.Settings.WorldName });
                    item.EnqueueInstanceMessage(new MobilePositionComponentUpdateRequest { Origin = spawnLoc, FacingAngle = facing, Path = null });
                }
            }

            // The position cache is refreshed from the positions the objects hold now. The moves
            // queued above are handled later by the objects themselves.
            worldObjectPositionCache.UpdateObjectPosition(playerObjectHandle, false);
            foreach (ThreadSafeObjectHandle item in itemObjects)
            {
                worldObjectPositionCache.UpdateObjectPosition(item, false);
            }
        }

        /// <summary>
        /// Builds a new object with a fresh id from the supplied component models, outside the
        /// backup. A WorldPositionComponentModel with a non-zero ContainerId puts it in the
        /// container cache, and otherwise it goes into the spatial cache. Ids are taken without the
        /// HasAvailableObjectIds check that spawn requests use, relying on DoUpdate having found a
        /// block at the start of the frame.
        /// </summary>
        private void HandleSpawnCopiedObjectRequest(SubmoduleMessage _message)
        {
            SpawnCopiedObjectRequest request = _message as SpawnCopiedObjectRequest;

            UInt64 objectId = GetNextObjectId();
            ThreadSafeObjectHandle copiedObject = new ThreadSafeObjectHandle(objectId);
            copiedObject.CreateObjectModel(null, 0, true, ObjectModel.BackupType.NONE);

            bool isInInventory = false;
            foreach (ObjectComponentModel componentModel in request.ComponentModels)
            {
                copiedObject.AddComponent(componentModel, false, false);

                if (componentModel.ModelCategory == ObjectComponentModel.Category.Position)
                {
                    WorldPositionComponentModel posModel = componentModel as WorldPositionComponentModel;

                    if (posModel != null)
                    {
                        isInInventory = posModel.ContainerId != 0;
                    }
                }
            }

            AddObject(copiedObject, false);
            copiedObject.StartComponentInstances(false);

            if (isInInventory)
            {
                ContainerComponentModel.AddToContainerCache(copiedObject);
            }
            else
            {
                worldObjectPositionCache.UpdateObjectPosition(copiedObject, false);
            }

            if (request.ResponseObj != null)
            {
                SpawnObjectResponse response = new SpawnObjectResponse
                {
                     EventIdentifier = request.EventIdentifier,
                     ExtraEventArgs = request.ExtraEventArgs,
                     Success = true,
                     ObjectId = copiedObject.ObjectId,
                }; 
                request.ResponseObj.EnqueueInstanceMessage(response);
            }

        }

        /// <summary>
        /// Rejects a create whose container id is in DeletedObjectIDs, or whose position is missing
        /// or fails Vec3.IsValid. A container id that is simply absent from the map, but not
        /// recorded as deleted, passes.
        /// </summary>
        private bool ValidateCreateParams(DynamicObjectCreationParams _createParams)
        {
            if (_createParams.ContainerId != 0)
            {
                if (DeletedObjectIDs.Contains(_createParams.ContainerId))
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectDatabase::ValidateCreateParams] Object create failed. Container was already destroyed. ContainerId: " 
                                               + _createParams.ContainerId);
                    return false;
                }
            }

            if (!_createParams.Position.HasValue || !_createParams.Position.Value.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectDatabase::ValidateCreateParams] Object create failed. Invalid position was specfied. Position: " + 
                    (!_createParams.Position.HasValue ? "NULL" : _createParams.Position.Value.ToString()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Permanents need a position and a unique PermanentId. They are recorded with the next
        /// state slot and their shared-state entries, and their static collision bounds are added;
        /// they use no object id, and the out handle stays null while the result is true. Dynamic
        /// objects take an id, are built from their template, and are registered in the map,
        /// caches, tag index and, when persistent, the backup. Exceptions are logged and turn into
        /// false with a null handle.
        /// </summary>
        private bool CreateObject(ObjectCreationParams _createParams, bool _calcSubNodes, out ThreadSafeObjectHandle _objectHandle)
        {
            _objectHandle = null;
            if (_createParams.IsPermanent)
            {
                PermanentObjectCreationParams permanentObjectCreateParams = _createParams as PermanentObjectCreationParams;
                if (!permanentObjectCreateParams.Position.HasValue)
                {
                    throw new Exception("[ObjectDatabase::CreateObject] Permanent objects must have a valid world position");
                }
                Dictionary<string, object> stateEntries = ObjectProvider.GetSharedStateEntriesForClientId(permanentObjectCreateParams.ClientId, permanentObjectCreateParams.CustomAssetBundle);
                uint permanentId = permanentObjectCreateParams.PermanentId;
                if (permanentObjects.ContainsKey(permanentId))
                {
                    throw new Exception("[ObjectDatabase::CreateObject] Multiple permanent objects with the same Id. Id: " + permanentId);
                }
                permanentObjects.Add(permanentId, new PermanentObject 
                { 
                    PermanentId = permanentId, 
                    ClientId = permanentObjectCreateParams.ClientId, 
                    CustomAssetBundle = permanentObjectCreateParams.CustomAssetBundle, 
                    WorldPosition = permanentObjectCreateParams.Position.Value, 
                    Rotation = permanentObjectCreateParams.Rotation, 
                    Scale = permanentObjectCreateParams.Scale, 
                    StateIndex = permanentStateIndexCounter++, 
                    StateEntries = stateEntries 
                });

                GameplayCollision.AddStaticBoundsToCollisionMap(
                    permanentObjectCreateParams.PermanentId, 
                    permanentObjectCreateParams.Position.Value, 
                    permanentObjectCreateParams.Rotation, 
                    permanentObjectCreateParams.Scale,
                    ObjectProvider.GetLocalCollisionBoundsForClientId(permanentObjectCreateParams.ClientId, permanentObjectCreateParams.CustomAssetBundle));
                return true;
            }

            // DYNAMIC OBJECT CREATION        
            DynamicObjectCreationParams createParams = (DynamicObjectCreationParams)_createParams; 
            // An object for an attached user with no position is placed at the Lua
            // GetSpawnPosition result, with the returned facing used as its Y rotation.
            if (createParams.AttachedUser != null && !createParams.Position.HasValue)
            {
                float f;
                createParams.Position = GetPlayerSpawnPosition(null, out f);
                createParams.Rotation = new Vec3(0, f, 0);
            }

            if (ValidateCreateParams(createParams))
            {
                // The id is taken before template creation, so a template that throws still uses
                // up an id.
                UInt64 objectId = GetNextObjectId();
                _objectHandle = new ThreadSafeObjectHandle(objectId);

                try
                {
                    ObjectProvider.CreateFromTemplate(createParams, _objectHandle);
                    AddObject(_objectHandle, _calcSubNodes);
                    // Objects inside a container go into the container cache instead of the
                    // spatial position cache.
                    if (createParams.ContainerId != 0)
                    {
                        ContainerComponentModel.AddToContainerCache(_objectHandle);
                    }
                    else
                    {
                        worldObjectPositionCache.UpdateObjectPosition(_objectHandle, false);
                    }
                    AddToTagMap(_objectHandle);
                    // ShouldPersist picks the backup category. NONE keeps the object out of the
                    // backup entirely.
                    ObjectModel.BackupType backupType = _objectHandle.ShouldPersist();
                    if (backupType != ObjectModel.BackupType.NONE)
                    {
                        _objectHandle.AddToBackup(backupType);
                    }
                    return true;
                }
                catch (Exception e)
                {
                    ShardEngineDebug.LogException(e);
                    _objectHandle = null;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// An object spawned into a container makes the container receive ItemEquipped when it is
        /// equipped, or ContainerItemAdded otherwise, with the new object as the argument. An
        /// object spawned in the world sends no event.
        /// </summary>
        private void HandleSpawnNotify(ThreadSafeObjectHandle _handle)
        {
            ThreadSafeObjectHandle container = _handle.GetContainer();
            bool isEquipped = _handle.IsEquipped();

            LuaArgs luaArgs = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create<LuaGameObj>(new LuaGameObj(_handle.ObjectId)) });

            if (container != null)
            {
                if (isEquipped)
                {
                    ObjectHelpers.SendLuaEventToHandle(container, LuaEventType.ItemEquipped, "", luaArgs, false);
                } else {
                    ObjectHelpers.SendLuaEventToHandle(container, LuaEventType.ContainerItemAdded, "", luaArgs, false);
                }
            }
        }

        private void HandleEditorReloadScriptRequest(SubmoduleMessage _message)
        {
            EditorCommandReloadRequest reloadMessage = _message as EditorCommandReloadRequest;
            // Every dynamic object is asked to reload the module. The reply below is sent once the
            // requests are queued, not after the objects have reloaded.
            masterObjectMap.ForEach(item => item.Value.EnqueueInstanceMessage(new ReloadModuleRequest
            {
                ModuleName = reloadMessage.ScriptName
            }));
            if (reloadMessage.ResponseListener != null)
            {
                reloadMessage.ResponseListener.EnqueueMessage(new EditorReloadScriptResponse
                {
                    Description = "Reload of module \"" + reloadMessage.ScriptName + "\" complete"
                });
            }
        }


        private void HandleLoadSeedsRequest(SubmoduleMessage _message)
        {
            LoadSeedsRequest loadSeedsMessage = _message as LoadSeedsRequest;
            // Passing version 0 skips the already-seeded check, so the groups are queued again
            // even on a seeded world. Null groups fall back to the Lua initial groups, and the
            // stored version becomes 1.
            seedObjectVersion = SeedObjectParser.LoadSeeds(this, 0, loadSeedsMessage.Groups);
        }

        private void HandleCreatePrefabRequest(SubmoduleMessage _message)
        {
            CreatePrefabRequest createPrefabMessage = _message as CreatePrefabRequest;
            // The bool result is discarded. An unknown prefab spawns nothing and sends no reply.
            SeedObjectParser.CreatePrefab(this, createPrefabMessage.PrefabName, createPrefabMessage.Center, createPrefabMessage.Rotation, createPrefabMessage.ResponseObj, createPrefabMessage.EventIdentifier, createPrefabMessage.ExtraEventArgs);
            
        }

        private void HandleResetPermanentObjectRequest(SubmoduleMessage _message)
        {
            ResetPermanentObjectStates();
        }

        private void HandleShutdownRequest(SubmoduleMessage _message)
        {
            if( GameplayModule.ServerInstance != null)
            {
                // Only sets the server-wide shutdown flag. The shutdown itself happens wherever
                // that flag is polled.
                GameplayModule.ServerInstance.ShutdownState.ShouldShutdown = true;
            }
        }

        private void HandleBroadcastObjectUpdateRequest(SubmoduleMessage _message)
        {
            // Users are resolved through the AttachedUser tag set, so only objects carrying that
            // tag are reached.
            List<User> attachedUsers = GetAttachedUsers();
            var broadcastObjUpdateRequest = _message as BroadcastObjectUpdateToUsersRequest;

            // Broadcast out to all online users we didn't edit the object for.
            BroadcastObjectUpdate(attachedUsers, broadcastObjUpdateRequest.TargetObject, broadcastObjUpdateRequest.UpdateType, broadcastObjUpdateRequest.ComponentType);
        }

        private void HandleUpdateWorldObjectCacheRequest(SubmoduleMessage _message)
        {
            var request = _message as UpdateWorldObjectCacheRequest;
            // Uses the position carried in the message rather than reading it from the object.
            worldObjectPositionCache.UpdateObjectPosition(request.WorldObject, request.WorldPosition, false);
        }

        private void HandleDestroyObjectRequest(SubmoduleMessage _message)
        {
            var destroyObjRequest = _message as DestroyObjectRequest;
            bool success = false;
            try
            {
                // Not forced to be immediate. Exceptions are logged and reported as a failure. A
                // reply goes only to ResponseObj.
                success = DestroyObject(destroyObjRequest.ObjectId, destroyObjRequest.SendScriptNotifications, false);
            }
            catch (Exception e)
            {
                ShardEngineDebug.LogException(e);
                success = false;
            }

            if (destroyObjRequest.ResponseObj != null)
            {
                DestroyObjectResponse response = new DestroyObjectResponse { Success = success, EventIdentifier = destroyObjRequest.EventIdentifier, ExtraEventArgs = destroyObjRequest.ExtraEventArgs }; 
                destroyObjRequest.ResponseObj.EnqueueInstanceMessage(response);
            }
        }

        /// <summary>
        /// Destroys every dynamic object the predicate accepts and always replies with Success
        /// true. Objects with an attached user are kept. Contained objects whose container is still
        /// valid are kept here, because destroying that container removes them as well. Contained
        /// objects whose container is missing or invalid are destroyed with a warning. Objects with
        /// a NoReset object variable are kept unless IncludeNoReset is set.
        /// </summary>
        private void HandleDestroyAllObjectsRequest(SubmoduleMessage _message)
        {
            var destroyObjRequest = _message as DestroyAllObjectsRequest;

            DestroyObjectResponse response = new DestroyObjectResponse();
            Func<ThreadSafeObjectHandle, bool> includeObject = _handle =>
                {
                    if (_handle.GetAttachedUser() != null) return false;

                    UInt64 containerObjectId = 0;

                    _handle.ExecuteReadOnly<BasePositionComponentModel>(model => { containerObjectId = model.ContainerId; });
                    if (containerObjectId != 0)
                    {
                        ThreadSafeObjectHandle container;
                        Instance.TryGetObjectById(containerObjectId, out container);
                        if (container != null && container.IsValid())
                        {
                            return false;
                        }

                        ShardEngineDebug.DebugLog(TraceEventType.Warning, "[GameplaySimulation] DestroyAllObjects is destroying a object with an invalid container reference! " 
                            + _handle.GetName() + " (" + _handle.ObjectId + "), ContainerId: " + containerObjectId);
                        return true;
                    }
                    if (!destroyObjRequest.IncludeNoReset && _handle.GetObjVar("NoReset") != null)
                    {
                        return false;
                    }
                    return true;
                };

            foreach (ThreadSafeObjectHandle objRef in Search(new CustomSearcher(includeObject), destroyObjRequest.SourceObj))
            {
                // Immediate and without script notifications. Each destroyed container also takes
                // its contents with it.
                DestroyObject(objRef.ObjectId, false, true);
            }

            response.Success = true; 
            if (destroyObjRequest.ResponseListener != null)
            {
                destroyObjRequest.ResponseListener.EnqueueMessage(response);
            }
        }

        /// <summary>
        /// Unknown permanents and unresolvable state names are ignored, and a slot index outside
        /// the array is logged. Setting the state already held does nothing. Otherwise collision is
        /// updated for the change, the new byte is written under the write lock, and the change is
        /// queued for the next client flush.
        /// </summary>
        private void HandleSetVisualStateRequest(SubmoduleMessage _message)
        {
            SetVisualStateRequest stateRequest = _message as SetVisualStateRequest;
            PermanentObject objRef;
            if (!permanentObjects.TryGetValue(stateRequest.PermanentId, out objRef))
            {
                return;
            }
            
            if (objRef.StateIndex >= permanentObjectStates.Length)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "Tried to set visual state for permanent object with invalid state index.");
                return;
            }
            byte newStateIndex;
            bool hasCollisionBounds;
            if (ObjectProvider.GetVisualStateInfo(objRef.ClientId, objRef.CustomAssetBundle, stateRequest.StateName, out newStateIndex, out hasCollisionBounds))
            {
                byte oldStateIndex = permanentObjectStates[objRef.StateIndex].StateIndex;
                if( oldStateIndex == newStateIndex )
                {
                    return;
                }

                UpdateCollisionForPermanent(objRef, oldStateIndex, newStateIndex);
                
                permanentObjectStateLock.EnterWriteLock();
                permanentObjectStates[objRef.StateIndex].StateIndex = newStateIndex;
                permanentObjectStateLock.ExitWriteLock();
                outgoingPermanentUpdates.Add(new PermanentObjectStateUpdate { PermanentId = stateRequest.PermanentId, StateIndex = newStateIndex });
            }
        }

        private void HandleSaveCharacterBackupRequest(SubmoduleMessage _message)
        {
            var saveCharacterMessage = _message as SaveCharacterBackupRequest;
            // The backup processor's save runs synchronously on the thread handling this message.
            saveCharacterMessage.BackupProcessor.SaveCharacterBackup();
        }

        private void HandleUpdateObjectTagRequest(SubmoduleMessage _message)
        {
            UpdateObjectTagRequest loadMessage = _message as UpdateObjectTagRequest;
            // Moves the handle from the old tag's set to the new one. A null tag on either side is
            // skipped.
            RemoveFromTagMap(loadMessage.ObjectHandle, loadMessage.OldTag);
            AddToTagMap(loadMessage.ObjectHandle, loadMessage.NewTag);
        }

        /// <summary>
        /// Rejects null or invalid objects. The optional header is serialized as length-prefixed
        /// protobuf and compressed. The object and everything nested inside it are copied into
        /// DBObjects, serialized and compressed the same way, and sent to CharDB with the request
        /// id and storage key. The object is then destroyed with notifications, which also destroys
        /// its contents.
        /// </summary>
        private void HandleSendItemToStorageRequest(SubmoduleMessage _message)
        {
            SendItemToStorageRequest sendMessage = _message as SendItemToStorageRequest;

            ThreadSafeObjectHandle objectBeingSent = sendMessage.ObjectHandle;

            if (objectBeingSent == null || !objectBeingSent.IsValid())
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[ObjectDatabase::HandleSendItemToStorageRequest] Attempting to backup invalid object.");
                return;
            }

            byte[] objHeader = null;
            if (sendMessage.ObjectHeader != null)
            {
                System.IO.MemoryStream headerStream = new MemoryStream();
                Serializer.SerializeWithLengthPrefix(headerStream, sendMessage.ObjectHeader, PrefixStyle.Base128);
                using (var compressStream = headerStream.CompressStream())
                {
                    objHeader = compressStream.ToArray();
                }
            }
            // The root comes first and the contents follow depth-first, which is the order
            // HandleLoadItemFromStorageRequest expects.
            List<ThreadSafeObjectHandle> objectsToSend = new List<ThreadSafeObjectHandle>() {objectBeingSent};
            AddContainedObjects(objectBeingSent, objectsToSend);
            int index = 0;
            DBObjectList dbList = new DBObjectList();
            dbList.DBObjects = new DBObject[objectsToSend.Count];
            foreach (ThreadSafeObjectHandle obj in objectsToSend)
            {
                dbList.DBObjects[index] = new DBObject {ObjectId = obj.ObjectId, ComponentModels = obj.CopyObject()};
                ++index;
            }
            byte[] objData;
            using (MemoryStream objStream = new MemoryStream())
            {
                Serializer.SerializeWithLengthPrefix(objStream, dbList, PrefixStyle.Base128);
                using (var compressStream = objStream.CompressStream())
                {
                    objData = compressStream.ToArray();
                }
            }

            ShardEngineDebug.DebugLog(TraceEventType.Information, "[ObjectDatabase::HandleSendItemToStorageRequest] Sending object to charDB for " + objectBeingSent.ObjectId);
            GameplayModule.ServerInstance.MessageSystemInstance.SerializeAndSendMessage(SaveItemToStorageMessage.MessageName, new SaveItemToStorageMessage
            {
                RequestIdentifier = sendMessage.RequestIdentifier,
                RequestObject = sendMessage.RequestObj.ObjectId,
                ObjectId = objectBeingSent.ObjectId,
                ObjectHeader = objHeader,
                ObjectData = objData,
                StorageKey = sendMessage.StorageKey
            });
            DestroyObject(objectBeingSent.ObjectId, true, false);
        }

        /// <summary>
        /// Restores stored objects under their saved ids. They go into the CHARACTER backup when
        /// the destination container or its topmost container is a player, and otherwise into
        /// WORLD. Only the first object is moved to the destination; the rest keep their saved
        /// positions inside their parents. Afterwards the requesting object gets a
        /// RequestItemFromStorageResult event with the header table and the item, or with no
        /// arguments when the message carried neither header nor data.
        /// </summary>
        private void HandleLoadItemFromStorageRequest(SubmoduleMessage _message)
        {
            LoadItemFromStorageRequest loadMessage = _message as LoadItemFromStorageRequest;
            if (loadMessage.ObjectData != null)
            {
                List<ThreadSafeObjectHandle> objectList = new List<ThreadSafeObjectHandle>();
                ObjectModel.BackupType backupType = ObjectModel.BackupType.WORLD;
                if (loadMessage.DestContainer != 0)
                {
                    ThreadSafeObjectHandle destContainer;
                    TryGetObjectById(loadMessage.DestContainer, out destContainer);
                    ThreadSafeObjectHandle topmostDest = ObjectHelpers.GetTopmostContainer(destContainer);
                    if(ObjectHelpers.IsPlayer(destContainer) || ObjectHelpers.IsPlayer(topmostDest)) backupType = ObjectModel.BackupType.CHARACTER;
                }
                bool isInitialObject = false;
                DBObjectList dbList;
                using (MemoryStream objStream = new MemoryStream(loadMessage.ObjectData))
                {
                    using (MemoryStream decompressStream = objStream.DecompressStream())
                    {
                        dbList = Serializer.DeserializeWithLengthPrefix<DBObjectList>(decompressStream, PrefixStyle.Base128);
                    }
                }

                foreach (DBObject obj in dbList.DBObjects)
                {
                    ThreadSafeObjectHandle objHandle = new ThreadSafeObjectHandle(obj.ObjectId);
                    objHandle.CreateObjectModel(null, 0, true, backupType);
                    foreach (ObjectComponentModel model in obj.ComponentModels)
                    {
                        objHandle.AddComponent(model, false, false);
                        // This flag becomes true after the first DBObject, so only the first
                        // object's position components are rewritten. A mobile position gets the
                        // destination as its origin and its path cleared. A world position gets
                        // the destination container and position.
                        if (!isInitialObject)
                        {
                            MobilePositionComponentModel posModel = model as MobilePositionComponentModel;
                            WorldPositionComponentModel worldModel = model as WorldPositionComponentModel;
                            if (posModel != null)
                            {
                                posModel.Origin = loadMessage.DestLocation;
                                posModel.Path = null;
                            }
                            else if (worldModel != null)
                            {
                                worldModel.ContainerId = loadMessage.DestContainer;
                                worldModel.Position = loadMessage.DestLocation;
                            }
                        }
                    }
                    isInitialObject = true;
                    objectList.Add(objHandle);
                }

                // All objects are added in a separate pass before any container caching, so each
                // one is in the master map by the time any of them is placed into a container.
                foreach (ThreadSafeObjectHandle objHandle in objectList)
                {
                    ObjectProvider.UpdateSharedObjectProperties(objHandle);
                    AddObject(objHandle, false);
                    objHandle.AddToBackup(backupType);
                    objHandle.StartComponentInstances(true);
                }

                foreach (ThreadSafeObjectHandle objHandle in objectList)
                {
                    // AddToContainerCache returns false for objects not placed in a container, and
                    // those go into the spatial cache instead.
                    if (!ContainerComponentModel.AddToContainerCache(objHandle))
                    {
                        worldObjectPositionCache.UpdateObjectPosition(objHandle, false);
                    }
                }
            }

            LuaTableProxy luaTable = null;
            if (loadMessage.ObjectHeader != null)
            {
                System.IO.MemoryStream headerStream = new MemoryStream(loadMessage.ObjectHeader);
                using (var decompressStream = headerStream.DecompressStream())
                {
                    luaTable = Serializer.DeserializeWithLengthPrefix<LuaTableProxy>(decompressStream, PrefixStyle.Base128);
                }
            }

            if (loadMessage.ObjectHeader != null || loadMessage.ObjectData != null)
            {
                ThreadSafeObjectHandle requestObj;
                TryGetObjectById(loadMessage.RequestObjId, out requestObj);
                LuaGameObj gObj = null;
                if (requestObj != null && requestObj.IsValid())
                {
                    // Wraps loadMessage.ObjectId as the item argument, rather than the id of the
                    // first restored object.
                    gObj = new LuaGameObj(loadMessage.ObjectId);
                    ObjectHelpers.SendLuaEventToHandle(requestObj, LuaEventType.RequestItemFromStorageResult, loadMessage.RequestIdentifier,
                        new LuaArgs(new LuaTableItem[] { LuaTableItem.Create<LuaTableProxy>(luaTable), LuaTableItem.Create<LuaGameObj>(gObj) }), false);
                }
            }
            else
            {
                ThreadSafeObjectHandle requestObj;
                TryGetObjectById(loadMessage.RequestObjId, out requestObj);
                ObjectHelpers.SendLuaEventToHandle(requestObj, LuaEventType.RequestItemFromStorageResult, loadMessage.RequestIdentifier, new LuaArgs(), false);
            }
        }

        /// <summary>
        /// Walks the container tree depth-first, adding each parent before its children.
        /// </summary>
        private void AddContainedObjects(ThreadSafeObjectHandle _containerObj, List<ThreadSafeObjectHandle> _objList)
        {
            foreach (ThreadSafeObjectHandle objHandle in ObjectHelpers.GetObjectsInContainer(_containerObj))
            {
                _objList.Add(objHandle);
                AddContainedObjects(objHandle, _objList);
            }
        }

        /// <summary>
        /// A tag whose set holds only this handle is removed as a whole key rather than left as an
        /// empty set.
        /// </summary>
        private void RemoveFromTagMap(ThreadSafeObjectHandle _handle, string _oldTag)
        {
            if (_oldTag != null)
            {
                bool shouldRemoveTag = false;
                objectTagMap.TryModify(_oldTag, tagObjs =>
                {
                    // Example: a set holding only this handle drops the whole key. A set {h, g}
                    // keeps the key and loses only h. A set that lacks the handle is left
                    // unchanged.
                    shouldRemoveTag = tagObjs.Count == 1 && tagObjs.Contains(_handle);
                    if (!shouldRemoveTag)
                    {
                        tagObjs.Remove(_handle);
                    }
                });

                if (shouldRemoveTag)
                {
                    objectTagMap.RemoveIfExist(_oldTag);
                }
            }
        }

        /// <summary>
        /// Reads the object's current Base tag, so it has to run while the handle can still be
        /// read. DestroyObject calls it before destroying the handle.
        /// </summary>
        private void RemoveFromTagMap(ThreadSafeObjectHandle _handle)
        {
            // remove the object from the old list
            string oldTag = null;
            _handle.ExecuteReadOnly<BaseComponentModel>(item => { oldTag = item.Tag; });

            RemoveFromTagMap(_handle, oldTag);
        }

        /// <summary>
        /// Creates the tag's set on first use and otherwise adds to it. The HashSet ignores a
        /// handle that is already present.
        /// </summary>
        private void AddToTagMap(ThreadSafeObjectHandle _handle, string _newTag)
        {
            // add the object to the new list
            if (_newTag != null)
            {
                if (!objectTagMap.ContainsKey(_newTag))
                {
                    objectTagMap.AddIfNotExist(_newTag, new HashSet<ThreadSafeObjectHandle> { _handle });
                }
                else 
                {
                    objectTagMap.TryModify(_newTag, tagObjs =>
                    {
                        tagObjs.Add(_handle);
                    });
                }
            }
        }

        private void AddToTagMap(ThreadSafeObjectHandle _handle)
        {
            string newTag = null;
            // Indexes the object under the tag its Base component holds now.
            _handle.ExecuteReadOnly<BaseComponentModel>(item => { newTag = item.Tag; });

            AddToTagMap(_handle, newTag);
        }

        // This function adds the handle to the master object list and notifies the
        // clients that it has been created.
        private void AddObject(ThreadSafeObjectHandle _handle, bool _calcSubNodes)
        {
            // The Created broadcast goes to every attached user except the object's own, before
            // the object is in the map. The owner gets its own Created message after the object is
            // inserted.
            IEnumerable<User> users = GetAttachedUsers().Where(user => user != _handle.GetAttachedUser());
            BroadcastObjectUpdate(users, _handle, ObjectUpdateTypeFlags.Created, null); 
            
            // When the id is already present, the existing handle stays in the map.
            masterObjectMap.AddIfNotExist(_handle.ObjectId, _handle);

            User attachedUser = _handle.GetAttachedUser();
            SendObjectUpdate(attachedUser, new ObjectUpdateMessage { UpdateType = ObjectUpdateTypeFlags.Created, ObjectRef = _handle });

            GameplayCollision.AddObjectToCollisionMap(_handle);
            // this object was in our deleted set, let's remove it
            DeletedObjectIDs.Remove(_handle.ObjectId);
        }

        /// <summary>
        /// Sends Created for the object and then, recursively, for every valid object inside it
        /// when it is a container.
        /// </summary>
        private void SendCreateToUser(User _user, ThreadSafeObjectHandle _handle)
        {
            SendObjectUpdate(_user, new ObjectUpdateMessage { UpdateType = ObjectUpdateTypeFlags.Created, ObjectRef = _handle });
            if (ObjectHelpers.IsContainer(_handle))
            {
                ThreadSafeObjectHandle[] containedObjects = null;
                _handle.ExecuteReadOnly<ContainerComponentModel>(model =>
                    {
                        containedObjects = model.ContainedObjects.ToArray();
                    });

                if (containedObjects != null)
                {
                    foreach (ThreadSafeObjectHandle item in containedObjects.Where(obj => obj.IsValid()))
                    {
                        SendCreateToUser(_user, item);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the contents first, recursively, then sends script notifications when asked. It
        /// then removes the object from collision, the container cache, the position cache and the
        /// tag index, notifies the owner, and destroys the handle. Backed-up objects are recorded
        /// as deleted and queued for removal from world state. Every attached user is then sent
        /// Destroyed. Unknown or already invalid ids only log a warning and return false.
        /// </summary>
        private bool DestroyObject(UInt64 _objectId, bool _sendScriptNotifications, bool _forceImmediate)
        {
            ThreadSafeObjectHandle objectHandle;
            if (masterObjectMap.TryGet(_objectId, out objectHandle) && objectHandle.IsValid())
            {
                DestroyContainedItems(_objectId, _sendScriptNotifications);

                if (_sendScriptNotifications)
                {
                    SendDestroyNotifications(objectHandle);
                }

                GameplayCollision.RemoveObjectFromCollisionMap(objectHandle);
                ContainerComponentModel.RemoveFromContainerCache(objectHandle);
                worldObjectPositionCache.RemoveObject(objectHandle);
                // Has to run before Destroy, because it reads the tag from the object's Base
                // component.
                RemoveFromTagMap(objectHandle);

                User ownedObjectUser = objectHandle.GetOwnedUser();
                if (ownedObjectUser != null)
                {
                    ownedObjectUser.EnqueueMessage(new RemoveOwnedObjectMessage { TargetObject = objectHandle });
                }

                // Read before Destroy, which tears down the object's model.
                bool wasBackedUp = objectHandle.GetBackupType() != ObjectModel.BackupType.NONE;
                
                objectHandle.Destroy(true, _forceImmediate);
                masterObjectMap.RemoveIfExist(_objectId);
                if (wasBackedUp)
                {
                    DeletedObjectIDs.Add(objectHandle.ObjectId);
                    // Takes a pooled removal update and queues it, so the backup no longer
                    // restores this id.
                    WSURemoveObject removeObjUpdate = WSUPool.Instance.Get<WSURemoveObject>();
                    removeObjUpdate.ObjectId = objectHandle.ObjectId;
                    WorldStateManager.Instance.EnqueueUpdate(removeObjUpdate);
                }

                GetAttachedUsers().ForEach(user => SendObjectUpdate(user, new ObjectUpdateMessage { UpdateType = ObjectUpdateTypeFlags.Destroyed, ObjectRef = objectHandle })); 
                return true;
            }
            
            ShardEngineDebug.DebugLog(TraceEventType.Warning, "[ObjectDatabase::DestroyObject] Attempt to destroy object that does not exist in the object map.  Object id: " + _objectId);
            return false;
        }

        /// <summary>
        /// The removal counterpart of HandleSpawnNotify: the container gets ItemUnequipped when the
        /// object was equipped and ContainerItemRemoved otherwise. Objects outside a container send
        /// nothing.
        /// </summary>
        private void SendDestroyNotifications(ThreadSafeObjectHandle _objectHandle) 
        {
            ThreadSafeObjectHandle container = _objectHandle.GetContainer();

            if (container != null)
            {
                bool isEquipped = _objectHandle.IsEquipped();
                LuaArgs luaArgs = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create<LuaGameObj>(new LuaGameObj(_objectHandle.ObjectId)) });

                if (isEquipped)
                {
                    ObjectHelpers.SendLuaEventToHandle(container, LuaEventType.ItemUnequipped, "", luaArgs, false);
                }
                else
                {
                    ObjectHelpers.SendLuaEventToHandle(container, LuaEventType.ContainerItemRemoved, "", luaArgs, false);
                }
            }
        }

        private void DestroyContainedItems(UInt64 _objectId, bool _sendScriptNotifications)
        {
            // Each child goes through DestroyObject, so its own contents are destroyed before it.
            foreach (ThreadSafeObjectHandle _targetObjHandle in ObjectHelpers.GetObjectsInContainer(_objectId))
            {
                DestroyObject(_targetObjHandle.ObjectId, _sendScriptNotifications, false);
            }
        }

        #endregion

        /// <summary>
        /// Sends one ObjectUpdateMessage per user. Null users are skipped inside SendObjectUpdate.
        /// </summary>
        private void BroadcastObjectUpdate(IEnumerable<User> _targetUsers, ThreadSafeObjectHandle _wrappedObject, ObjectUpdateTypeFlags _updateFlags, Type _componentType)
        {
            foreach (User user in _targetUsers)
            {
                SendObjectUpdate(user, new ObjectUpdateMessage { UpdateType = _updateFlags, ComponentType = _componentType, ObjectRef = _wrappedObject });
            }
        }

        private void SendObjectUpdate(SubmoduleMessageListener _listener, ObjectUpdateMessage _message)
        {
            // Null listeners, such as objects without an attached user, are ignored.
            if (_listener != null)
            {
                _listener.EnqueueMessage(_message);
            }
        }

        #region Database Search Functions
        
        /// <summary>
        /// A null searcher, or a NewSearch that returns false, gives a new empty list. Otherwise
        /// the searcher's own ResultList is cleared, filled and returned, so the next search with
        /// the same searcher overwrites it. A range of 0 adds no range pass. A finite range queries
        /// the position cache, and float.MaxValue scans the whole master map.
        /// </summary>
        public List<ThreadSafeObjectHandle> Search(ObjectSearcher _searcher, ThreadSafeObjectHandle _sourceObj = null)
        {
            if (_searcher != null && !_searcher.NewSearch(_sourceObj))
                return new List<ThreadSafeObjectHandle>();
            if (_searcher == null)
                return new List<ThreadSafeObjectHandle>();
            _searcher.ResultList.Clear();

            // TARGET SEARCH
            if (_searcher.SearchTarget != null)
            {
                // Target and container passes come first; the range or full-map pass below runs
                // after them unless the searcher's range is 0.
                if (_searcher.Match(_searcher.SearchTarget))
                    _searcher.ResultList.Add(_searcher.SearchTarget);
            }
            else if (_searcher.SearchContainer != null)
            {
                // The source object is skipped in the container pass and in both range passes, but
                // not in the target pass.
                foreach (var objInContainer in _searcher.SearchContainer.GetObjectsInContainer())
                {
                    if (_sourceObj != null && objInContainer.ObjectId == _sourceObj.ObjectId) continue;
                    if (_searcher != null && _searcher.Match(objInContainer))
                    {
                        _searcher.ResultList.Add(objInContainer);
                    }
                }
            }
            // RANGE SEARCH
            if (_searcher.SearchRange == 0) { }
            else if (_searcher.SearchRange != float.MaxValue)
            {
                // Search nearby objects
                foreach (var objInRange in worldObjectPositionCache.GetMatchingObjects(_searcher.SearchCenter, _searcher.SearchRange))
                {
                    // An object found by the target or container pass and again here appears in
                    // the results twice.
                    if (_sourceObj != null && objInRange.ObjectId == _sourceObj.ObjectId) continue;
                    if (_searcher != null && _searcher.Match(objInRange))
                    {
                        _searcher.ResultList.Add(objInRange);
                    }
                }
            }
            else
            {
                masterObjectMap.ForEach(item =>
                {
                    if (_sourceObj != null && item.Value.ObjectId == _sourceObj.ObjectId) return;
                    if (_searcher != null && _searcher.Match(item.Value))
                    {
                        _searcher.ResultList.Add(item.Value);
                    }
                });
            }
            return _searcher.ResultList;
        }

        /// <summary>
        /// Scans all permanents linearly and wraps each match as a LuaPermanentObj by PermanentId.
        /// It reuses the searcher's ResultList the same way the object search does.
        /// </summary>
        public List<LuaPermanentObj> Search(PermanentObjectSearcher _searcher, ThreadSafeObjectHandle _sourceObj)
        {
            if (_searcher != null && !_searcher.NewSearch(_sourceObj))
                return new List<LuaPermanentObj>();

            _searcher.ResultList.Clear();

            foreach (var perm in permanentObjects)
            {
                if (_searcher.Match(perm.Value))
                    _searcher.ResultList.Add(new LuaPermanentObj(perm.Value.PermanentId));
            }
            return _searcher.ResultList;
        }

        /// <summary>
        /// The set is copied to an array inside TryRead, so later tag changes do not affect the
        /// caller's results. An unknown tag gives an empty array.
        /// </summary>
        public IEnumerable<ThreadSafeObjectHandle> SearchTag(string _tag)
        {
            ThreadSafeObjectHandle[] handles = null;
            if (objectTagMap.TryRead(_tag, tagObjs => handles = tagObjs.ToArray()))
            {
                return handles;
            }
            return new ThreadSafeObjectHandle[] { };
        }
        
        #endregion

        /// <summary>
        /// Arguments arrive as uncompressed, length-prefixed protobuf, matching
        /// SendGlobalObjectMessage. Null arguments stay null. The target id gets a Lua Message
        /// event.
        /// </summary>
        public void HandleGlobalObjectMessage(ulong _targetObj, string _messageName, byte[] _serializedParams)
        {
            LuaArgs luaArgs = null;
            if (_serializedParams != null)
            {
                using (MemoryStream decompressStream = new MemoryStream(_serializedParams))
                {
                    luaArgs = Serializer.DeserializeWithLengthPrefix<LuaArgs>(
                        decompressStream, PrefixStyle.Base128);
                }
            }

            ObjectHelpers.SendLuaEventToObjectId(_targetObj, LuaEventType.Message, _messageName, luaArgs, false);
        }

        /// <summary>
        /// Decodes the arguments the same way, then sends the Lua Message event to every object the
        /// RangeSearcher finds around the location.
        /// </summary>
        public void HandleRemoteObjectMessage(ShardEngineMath.Vec3 _targetLocation, float _range, string _messageName, byte[] _serializedParams)
        {
            LuaArgs luaArgs = null;
            if (_serializedParams != null)
            {
                using (MemoryStream decompressStream = new MemoryStream(_serializedParams))
                {
                    luaArgs = Serializer.DeserializeWithLengthPrefix<LuaArgs>(
                        decompressStream, PrefixStyle.Base128);
                }
            }

            RangeSearcher searcher = new RangeSearcher(_targetLocation, _range);
            foreach (ThreadSafeObjectHandle objRef in Search(searcher))
            {
                ObjectHelpers.SendLuaEventToHandle(objRef, LuaEventType.Message, _messageName, luaArgs, false);
            }
        }

        /// <summary>
        /// Sent only while this server has a cluster control session, and broadcast to every region
        /// rather than to one. Null parameters are sent as null arguments.
        /// </summary>
        public void SendGlobalObjectMessage(ulong _targetObj, string _messageName, LuaArgs _params)
        {
            if (GameplayModule.ServerInstance.ClusterControlSessionId != null)
            {
                byte[] serializedParams = null;
                if (_params != null)
                {
                    System.IO.MemoryStream dataStream = new MemoryStream();
                    Serializer.SerializeWithLengthPrefix(dataStream, _params, PrefixStyle.Base128);
                    serializedParams = dataStream.ToArray();
                }

                GameplayModule.ServerInstance.BroadcastRegionToRegionMessage(GlobalObjectMessage.MessageName,
                    new GlobalObjectMessage
                    {
                        TargetObject = _targetObj,
                        Message = _messageName,
                        MessageArgs = serializedParams
                    });
            }
        }

        /// <summary>
        /// Like SendGlobalObjectMessage, but sent to the one region at _targetRegionAddress, which
        /// applies it by range around _targetLocation.
        /// </summary>
        public void SendRemoteObjectMessage(string _targetRegionAddress, ShardEngineMath.Vec3 _targetLocation, float _range, string _messageName, LuaArgs _params)
        {
            if (GameplayModule.ServerInstance.ClusterControlSessionId != null)
            {
                byte[] serializedParams = null;
                if (_params != null)
                {
                    System.IO.MemoryStream dataStream = new MemoryStream();
                    Serializer.SerializeWithLengthPrefix(dataStream, _params, PrefixStyle.Base128);
                    serializedParams = dataStream.ToArray();
                }

                GameplayModule.ServerInstance.SendRegionToRegionMessage(_targetRegionAddress, RemoteObjectMessage.MessageName, new RemoteObjectMessage
                {
                    Location = _targetLocation,
                    Range = _range,
                    Message = _messageName,
                    MessageArgs = serializedParams
                });
            }
        }

        /// <summary>
        /// Set when a block request goes to CharDB and cleared by UpdateObjectIdPool, so only one
        /// request is outstanding at a time.
        /// </summary>
        private bool newIdPoolRequested = false;

        /// <summary>
        /// Calls the Lua GetSpawnPosition function, passing the object when one is given. The first
        /// result must be a Vec3. A facing is read only when exactly two results come back, and the
        /// second must be a boxed double. Any other result gives Vec3.Zero with a facing of 0.
        /// </summary>
        public Vec3 GetPlayerSpawnPosition(ThreadSafeObjectHandle _attachedObject, out float _facing)
        {
            object[] result = null;
            if (_attachedObject != null)
            {
                result = LuaVM.ActiveVM.LuaCallFunc("GetSpawnPosition", new LuaGameObj(_attachedObject.ObjectId));
            }
            else
            {
                result = LuaVM.ActiveVM.LuaCallFunc("GetSpawnPosition");
            }

            if (result != null && result.Length > 0 && result[0] is Vec3)
            {
                _facing = 0;
                if (result.Length == 2)
                {
                    _facing = (float)((double)result[1]);
                }
                return (Vec3)result[0];
            }

            _facing = 0;
            return Vec3.Zero;
        }

        /// <summary>
        /// Resolves users from the AttachedUser tag set and drops handles that no longer have a
        /// user attached.
        /// </summary>
        private List<User> GetAttachedUsers()
        {
            HashSet<ThreadSafeObjectHandle> handles;
            if (objectTagMap.TryGet("AttachedUser", out handles))
            {
                return (handles.Select(item => item.GetAttachedUser()).Where(item => item != null)).ToList();
            }
            return new List<User>();
        }

        // Function handles some of the boiler plate work for a search
        // algorithm we can pull this out, as more of our searches become more
        // complex
        private void AddIfUserObject(List<User> _resultList, ThreadSafeObjectHandle _tsObjectCont)
        {
            // ThreadSafe Safety Check for search
            User user = _tsObjectCont.GetAttachedUser();
            if (user != null)
            {
                _resultList.Add(user);
            }
        }

        /// <summary>
        /// Example: Next=100, Last=3000 returns 101. Throws when no block has arrived or Next has
        /// passed Last. Because of that check, Last - Next cannot underflow, and once fewer than
        /// 2000 ids remain a new block is requested, unless a request is already outstanding.
        /// </summary>
        private ulong GetNextObjectId()
        {
            lock (objectIdPool)
            {
                if (objectIdPool.NextObjectId == 0)
                {
                    throw new Exception("[ObjectDatabase::GetNextObjectId] Requesting object id with no available pool.  This should never happen");
                }
                if (objectIdPool.NextObjectId > objectIdPool.LastObjectId )
                {
                    throw new Exception("[ObjectDatabase::GetNextObjectId] We ran out of object ids!  We should ask for more ids sooner");
                }

                if( !newIdPoolRequested && objectIdPool.LastObjectId - objectIdPool.NextObjectId < c_MIN_OBJECTID_POOL_SIZE )
                {
                    GameplayModule.ServerInstance.MessageSystemInstance.SerializeAndSendMessage(RequestObjectIdBlockMessage.MessageName, new RequestObjectIdBlockMessage {}); 
                    newIdPoolRequested = true;
                }
                return ++objectIdPool.NextObjectId;
            }
        }
        private bool HasAvailableObjectIds()
        {
            lock (objectIdPool)
            {
                // True when a block has arrived and NextObjectId has not passed LastObjectId.
                return objectIdPool.NextObjectId != 0 && objectIdPool.NextObjectId <= objectIdPool.LastObjectId;
            }
        }

        /// <summary>
        /// Requests a block only when none is pending and CharDB is connected, and returns false
        /// until UpdateObjectIdPool supplies one. At start-up without a saved pool, the first
        /// DoUpdate sends the request and skips the frame.
        /// </summary>
        private bool WaitForAvailableObjectIds()
        {
            if (HasAvailableObjectIds())
            {
                return true;
            }
            if (!newIdPoolRequested && GameplayModule.ServerInstance.CharDBConnected)
            {
                newIdPoolRequested = true;
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[ObjectDatabase::WaitForAvailableObjectIds] No available object ids.  Sending pool request to CharDB");
                GameplayModule.ServerInstance.MessageSystemInstance.SerializeAndSendMessage(RequestObjectIdBlockMessage.MessageName, new RequestObjectIdBlockMessage());
            }
            return false;
        }

        /// <summary>
        /// Collision changes only when the old and new states differ in having collision enabled.
        /// Example: if state 0 collides and state 2 does not, going from 0 to 2 removes the bounds
        /// and going from 2 to 0 adds them back. Removal is keyed by PermanentId and the 2D world
        /// position.
        /// </summary>
        private void UpdateCollisionForPermanent(PermanentObject objRef, byte oldState, byte newState)
        {
            bool oldHasCollisionBounds = ObjectProvider.GetVisualStateCollisionEnabled(objRef.ClientId, objRef.CustomAssetBundle, oldState);
            bool hasCollisionBounds = ObjectProvider.GetVisualStateCollisionEnabled(objRef.ClientId, objRef.CustomAssetBundle, newState);

            if (hasCollisionBounds && !oldHasCollisionBounds)
            {
                GameplayCollision.AddStaticBoundsToCollisionMap(objRef.PermanentId, objRef.WorldPosition,
                                                               objRef.Rotation,
                                                               objRef.Scale,
                                                               ObjectProvider.GetLocalCollisionBoundsForClientId(
                                                                   objRef.ClientId, objRef.CustomAssetBundle));

            }
            else if (!hasCollisionBounds && oldHasCollisionBounds)
            {
                GameplayCollision.RemovePermanentObjectFromCollisionMap(objRef.PermanentId, new Vec2(objRef.WorldPosition));
            }
        }

    }
}
