/*
 * Holds the world's named game regions, named paths and map extents. Load either sizes a
 * procedural map from the generator, leaving regions and paths as they were, or deserializes the
 * world data XML file. When a subregion is configured, regions and paths outside it are filtered
 * out and the configured subregion region is cached. The lookup methods read the dictionaries
 * filled by Load and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using CoreUtil.ShardEngineMath;

namespace Gameplay
{
    public class WorldDataManager
    {
        readonly static private string c_WORLD_DATA_FILENAME = "WorldData.xml";
        static public readonly string c_SUBREGION_PREFIX = "Subregion-";

        private Dictionary<string, GameRegion> gameRegionDict = new Dictionary<string, GameRegion>();
        private Dictionary<string, Vec3[]> pathDict = new Dictionary<string, Vec3[]>();
        /// <summary>
        /// These defaults stay in place when no data file exists or a map definition omits a value
        /// or fails to parse it.
        /// </summary>
        private Vec2 mapExtents = new Vec2(1024, 1024);
        public Vec2 MapExtents { get { return this.mapExtents; } }

        GameRegion subRegionBounds;
        public GameRegion SubRegionBounds { get { return subRegionBounds; }  }

        public void Load()
        {
            if (GameplayModule.ServerInstance.Settings.IsProceduralMap)
            {
                // Procedural maps use twice WorldSize on both axes; for example, WorldSize 512
                // gives 1024 by 1024.
                this.mapExtents = new Vec2(GameplayModule.MapGenerator.Data.WorldSize * 2, GameplayModule.MapGenerator.Data.WorldSize * 2);
            }
            else
            {

                System.IO.FileInfo worldDataFile = GameplayModule.ServerInstance.Settings.GetMapDataFile(WorldDataManager.c_WORLD_DATA_FILENAME, DataFileRequestType.ModOverride);
                if (worldDataFile.Exists)
                {
                    // Fresh dictionaries discard whatever an earlier Load put in them.
                    this.gameRegionDict = new Dictionary<string, GameRegion>();
                    this.pathDict = new Dictionary<string, Vec3[]>();
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ShardsXML.WorldData.WorldData));

                    using (var reader = System.Xml.XmlReader.Create(worldDataFile.OpenRead()))
                    {
                        ShardsXML.WorldData.WorldData worldData = serializer.Deserialize(reader) as ShardsXML.WorldData.WorldData;

                        // Stays null when no subregion is set, which turns off all of the
                        // filtering below.
                        IEnumerable<Rect2> subRegionRects = null;
                        if (GameplayModule.ServerInstance.Settings.Subregion != null && GameplayModule.ServerInstance.Settings.Subregion != "")
                        {
                            string gameRegionName = GameplayModule.ServerInstance.Settings.SubregionGameRegionName;
                            // Takes the first region definition whose name matches the configured
                            // subregion region; other item kinds cast to null and are passed over.
                            var subRegionDef = (worldData.Items as object[]).FirstOrDefault(definition => (definition as ShardsXML.WorldData.WorldDataRegionDefinition)?.RegionName == gameRegionName) as ShardsXML.WorldData.WorldDataRegionDefinition;
                            if(subRegionDef != null)
                            {
                                // Select is deferred, so these rectangles are rebuilt from the
                                // definition every time the filters below enumerate them.
                                subRegionRects = subRegionDef.RegionBounds.Select((bounds) =>
                                {
                                    return new Rect2(new Rect3(bounds.Rect));
                                });
                            }
                        }

                        foreach(object item in worldData.Items as object[])
                        {
                            ShardsXML.WorldData.WorldDataRegionDefinition regionDef = item as ShardsXML.WorldData.WorldDataRegionDefinition;
                            ShardsXML.WorldData.WorldDataPathDefinition pathDef = item as ShardsXML.WorldData.WorldDataPathDefinition;
                            ShardsXML.WorldData.WorldDataMapDefinition mapDef = item as ShardsXML.WorldData.WorldDataMapDefinition;

                            if (regionDef != null)
                            {
                                IEnumerable<Rect2> bounds = regionDef.RegionBounds.Select((boundsDef) =>
                                {
                                    return new Rect2(new Rect3(boundsDef.Rect));
                                });

                                // Regions whose names start with the subregion prefix keep all
                                // their bounds; other regions keep only the rectangles that
                                // intersect some subregion rectangle.
                                if(subRegionRects != null && !regionDef.RegionName.StartsWith(c_SUBREGION_PREFIX))
                                {
                                    bounds = bounds.Where(bound => subRegionRects.Any(subregionBound => subregionBound.Intersects(bound)));
                                }

                                // A region with no remaining bounds is left out entirely, so
                                // GetRegion returns null for it; a later definition with the same
                                // name replaces an earlier one.
                                if (bounds.Any())
                                {
                                    this.gameRegionDict[regionDef.RegionName] = new GameRegion() { RegionName = regionDef.RegionName, RegionBounds = bounds.ToList() };
                                }
                            }
                            else if(pathDef != null)
                            {
                                // Nodes are sorted by their names parsed as integers, so every
                                // name must be numeric or Convert.ToInt32 throws; for example,
                                // nodes named 10, 2 and 1 end up in the order 1, 2, 10.
                                Vec3[] path = pathDef.PathNode.OrderBy((node) => Convert.ToInt32(node.nodeName)).Select((node) => Vec3.ConvertFrom(node.Value)).Where(node => true).ToArray();
                                if(subRegionRects != null)
                                {
                                    // A path is kept whole if any one of its nodes lies in a
                                    // subregion rectangle; paths are not clipped.
                                    bool nodeIsInSubregion = path.Any(node => subRegionRects.Any(subregionBound => subregionBound.Contains(node)));
                                    if(!nodeIsInSubregion)
                                    {
                                        continue;
                                    }
                                }
                                this.pathDict[pathDef.PathName] = path;
                            }
                            else if(mapDef != null)
                            {
                                int extentsX;
                                // A missing or unparseable extent leaves the current value
                                // unchanged.
                                if (mapDef.ExtentsX != null && Int32.TryParse(mapDef.ExtentsX, out extentsX))
                                {
                                    this.mapExtents.X = extentsX;
                                }

                                int extentsZ;
                                if (mapDef.ExtentsZ != null && Int32.TryParse(mapDef.ExtentsZ, out extentsZ))
                                {
                                    this.mapExtents.Z = extentsZ;
                                }

                            }
                        }
                    }
                    // Looked up after the loop, so this holds the filtered region, or null when
                    // that region is absent or kept no bounds.
                    if (GameplayModule.ServerInstance.Settings.Subregion != null && GameplayModule.ServerInstance.Settings.Subregion != "")
                    {
                        this.subRegionBounds = this.GetRegion(GameplayModule.ServerInstance.Settings.SubregionGameRegionName);
                    }
                }
            }
        }

        /// <summary>
        /// A null name returns null rather than throwing from ContainsKey.
        /// </summary>
        public GameRegion GetRegion(string _regionName)
        {
            if(_regionName != null && this.gameRegionDict.ContainsKey(_regionName))
            {
                return this.gameRegionDict[_regionName];
            }
            return null;
        }

         public List<GameRegion> GetAllRegions()
        {
            return gameRegionDict.Values.ToList();
        }

       public GameRegion GetRegion(Vec3 _location)
        {
            // Returns the first containing region in dictionary enumeration order, which is
            // unspecified; with overlapping regions, GetRegionsAtLoc yields all of them.
            foreach(var item in gameRegionDict)
            {
                if(item.Value.Contains(_location))
                {
                    return item.Value;
                }
            }
            return null;
        }

        public IEnumerable<GameRegion> GetRegionsAtLoc(Vec3 _location)
        {
            // Deferred: no region is tested until the caller enumerates, and every region that
            // contains the location is yielded.
            foreach(var item in gameRegionDict)
            {
                if(item.Value.Contains(_location))
                {
                    yield return item.Value;
                }
            }
        }

        public bool IsInRegion(string _regionName, Vec3 _location)
        {
            // The lookup goes through the manager held by the shared ObjectDatabase instance
            // rather than this one, so the answer comes from that manager's regions.
            GameRegion region = ObjectDatabase.Instance.WorldDataManagerRef.GetRegion(_regionName);
            if(region == null)
            {
                return false;
            }
            return region.Contains(_location);
        }

        public Vec3[] GetPath(string _pathName)
        {
            // A null name returns null rather than throwing from ContainsKey; an unknown name also
            // gives null.
            if(_pathName == null)
            {
                return null;
            }
            if (this.pathDict.ContainsKey(_pathName))
            {
                return this.pathDict[_pathName];
            }
            return null;
        }
    }
}
