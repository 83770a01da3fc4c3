using System;
using System.Collections.Generic;
using System.Diagnostics;

using CoreUtil;
using CoreUtil.ShardEngineMath;

namespace Gameplay
{
    internal class WorldObjectGridElement
    {
        public List<ThreadSafeObjectHandle> LocalObjects = new List<ThreadSafeObjectHandle>();

    }//End of class WorldObjectGridElement


    public class WorldObjectPositionCache
    {
        /// <summary>
        /// Internal Constructor to Simple Initialize anything ahead of time.
        /// </summary>
        /// <param name="_mapWidth"></param>
        /// <param name="_mapHeight"></param>
        public WorldObjectPositionCache(uint _mapWidth, uint _mapHeight)
        {
            mapWidth = _mapWidth;
            mapWidthOffset = _mapWidth / 2;
            mapHeight = _mapHeight;
            mapHeightOffset = _mapHeight / 2;

            //Initialize the Grid LookUps
            gridWidth = (uint)(mapWidth / c_cacheGridElementSize);
            // Integer division drops any remainder, so a map side not a multiple of 16 loses its
            // last partial strip. Example: width 1000 gives 62 cells covering 992 units.
            gridHeight = (uint)(mapHeight / c_cacheGridElementSize);
            // Each cell holds an index into worldObjectGridElements. 0 means no element, so
            // elements are created only for cells that get an object.
            worldObjectGridLookup = new int[gridWidth, gridHeight];

            //Make entry 0 an empty cell!
            worldObjectGridElements.Add(new WorldObjectGridElement());

        }//End of Constructor


        /// <summary>
        /// This function will find all the nearby Objects based on Center and Range and returns them in an Enumerator.
        /// </summary>
        /// <param name="_center"></param>
        /// <param name="_range"></param>
        /// <returns></returns>
        public IEnumerable<ThreadSafeObjectHandle> GetMatchingObjects(Vec2 _center, float _range)
        {
            // Declared outside the try because yield return cannot sit inside a try that has a
            // catch. The bounds are therefore worked out first, and the loops run after the try.
            uint lowX = 0, lowY = 0, highX = 0, highY = 0;
            try
            {
                // Shifts the centred world coordinates so that the map runs from 0 to its width or
                // height. World Z is used as the grid's second axis.
                float localPosX = _center.X + mapWidthOffset;
                float localPosY = _center.Z + mapHeightOffset;

                // The lower bound is clamped at 0 before the uint cast, because a negative float
                // cast to uint is not a usable cell index.
                float minX = Math.Min(Math.Max(0, localPosX - _range), int.MaxValue);
                float minY = Math.Min(Math.Max(0, localPosY - _range), int.MaxValue);
                float maxX = localPosX + _range;
                float maxY = localPosY + _range;

                // Example: minX 40 over a cell size of 16 gives cell 2.
                lowX = (uint)Math.Max(0, (uint)((float)minX / (float)c_cacheGridElementSize));
                lowY = (uint)Math.Max(0, (uint)((float)minY / (float)c_cacheGridElementSize));
                // A search whose start lies past the last cell would index outside the grid. If
                // gridWidth or gridHeight is 0, gridWidth-1 wraps to uint.MaxValue.
                if (lowX > gridWidth-1 || lowY > gridHeight-1)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[WorldObjectPositionCache::GetMatchingObjects] Invalid Cache Search - Center: " + _center.ToString() + ", Range: " + _range.ToString() + ", Source: " + (ObjectThreadPool.ActiveThread?.LuaVMInstance != null ? ObjectThreadPool.ActiveThread.LuaVMInstance.GetVMSourceLocation() : ""));
                    yield break;
                }

                // Ceiling makes highX exclusive. Example: maxX 70 gives cell 5, and cells 2 to 4
                // are searched. Clamping to gridWidth keeps the loop inside the array.
                highX = (uint)Math.Min(gridWidth, (uint)Math.Ceiling((float)maxX / (float)c_cacheGridElementSize));
                highY = (uint)Math.Min(gridHeight, (uint)Math.Ceiling((float)maxY / (float)c_cacheGridElementSize));
                if (highX < 0 || highY < 0)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[WorldObjectPositionCache::GetMatchingObjects] Invalid Cache Search - Center: " + _center.ToString() + ", Range: " + _range.ToString() + ", Source: " + (ObjectThreadPool.ActiveThread?.LuaVMInstance != null ? ObjectThreadPool.ActiveThread.LuaVMInstance.GetVMSourceLocation() : ""));
                    yield break;
                }
            }
            catch (Exception e)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[WorldObjectPositionCache::GetMatchingObjects] Invalid Cache Search - Center: " + _center.ToString() + ", Range: " + _range.ToString() + " (Unexpected Error) Exception: " + e.Message);
                yield break;
            }

            // If highX is not above lowX, for example when the area lies wholly below the map, the
            // loop runs zero times and nothing is yielded.
            for (uint gridX = lowX; gridX < highX; ++gridX)
            {
                for (uint gridY = lowY; gridY < highY; ++gridY)
                {
                    WorldObjectGridElement worldObjectGridElement = GetGridElement(gridX, gridY, false);
                    if (worldObjectGridElement != null)
                    {
                        // Iterates over a copy, so the cell may change while a caller consumes
                        // this lazy sequence without breaking the enumeration.
                        foreach (ThreadSafeObjectHandle worldObject in worldObjectGridElement.LocalObjects.ToArray())
                            yield return worldObject;

                    }//End of if (worldObjectGridElement != null)

                }//End of for loop

            }//End of for loop

        }//End of GetMatchingObjects


        /// <summary>
        /// Same bounds as GetMatchingObjects, but it returns null instead of an empty list when the
        /// search start is off the map or the bounds throw. Callers must check for null.
        /// </summary>
        public List<ThreadSafeObjectHandle> GetMatchingObjectsAsList(Vec2 _center, float _range)
        {
            float localPosX = _center.X + mapWidthOffset;
            float localPosY = _center.Z + mapHeightOffset;

            float minX = Math.Min(Math.Max(0, localPosX - _range), int.MaxValue);
            float minY = Math.Min(Math.Max(0, localPosY - _range), int.MaxValue);
            float maxX = localPosX + _range;
            float maxY = localPosY + _range;

            uint lowX = 0, lowY = 0, highX = 0, highY = 0;
            try
            {
                lowX = (uint)Math.Max(0, (uint)((float)minX / (float)c_cacheGridElementSize));
                lowY = (uint)Math.Max(0, (uint)((float)minY / (float)c_cacheGridElementSize));
                if (lowX > gridWidth-1 || lowY > gridHeight-1)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[WorldObjectPositionCache::GetMatchingObjects] Invalid Cache Search - Center: " + _center.ToString() + ", Range: " + _range.ToString() + ", Source: " + (ObjectThreadPool.ActiveThread?.LuaVMInstance != null ? ObjectThreadPool.ActiveThread.LuaVMInstance.GetVMSourceLocation() : ""));
                    return null;
                }

                highX = (uint)Math.Min(gridWidth, (uint)Math.Ceiling((float)maxX / (float)c_cacheGridElementSize));
                highY = (uint)Math.Min(gridHeight, (uint)Math.Ceiling((float)maxY / (float)c_cacheGridElementSize));
                if (highX < 0 || highY < 0)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[WorldObjectPositionCache::GetMatchingObjects] Invalid Cache Search - Center: " + _center.ToString() + ", Range: " + _range.ToString() + ", Source: " + (ObjectThreadPool.ActiveThread?.LuaVMInstance != null ? ObjectThreadPool.ActiveThread.LuaVMInstance.GetVMSourceLocation() : ""));
                    return null;
                }
            }
            catch (Exception e)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[WorldObjectPositionCache::GetMatchingObjects] Invalid Cache Search - Center: " + _center.ToString() + ", Range: " + _range.ToString() + " (Unexpected Error) Exception: " + e.Message);
                return null;
            }

            List<ThreadSafeObjectHandle> toReturn = new List<ThreadSafeObjectHandle>();
            for (uint gridX = lowX; gridX < highX; ++gridX)
            {
                for (uint gridY = lowY; gridY < highY; ++gridY)
                {
                    WorldObjectGridElement worldObjectGridElement = GetGridElement(gridX, gridY, false);
                    if (worldObjectGridElement != null)
                    {
                        // Objects are returned per cell, not filtered by distance. Results can
                        // fall outside the range, up to the edges of the cells touched.
                        toReturn.AddRange(worldObjectGridElement.LocalObjects);
                    }//End of if (worldObjectGridElement != null)
                }//End of for loop
            }//End of for loop

            return toReturn;
        }//End of GetMatchingObjects

        /// <summary>
        /// Inactive world objects won't report positional updates.  Function to update mobile references.
        /// </summary>
        public void Update()
        {
            // Mobile objects are re-indexed at most once every c_mobileUpdateFreqMS, however often
            // Update is called.
            ulong currentTime = ShardsSimulationTime.TimeMS;
            if (currentTime > nextMobileUpdate)
            {
                nextMobileUpdate = currentTime + c_mobileUpdateFreqMS;
                try
                {
                    // _mobileUpdate is true here, so an object is not queued again, and mobileRefs
                    // is not modified while the foreach runs over it.
                    foreach(ThreadSafeObjectHandle mobileObj in mobileRefs)
                    {
                        UpdateObjectPosition(mobileObj, false);
                    }

                    // Adds are applied before deletes. An object both added and removed in the
                    // same period ends up out of mobileRefs.
                    while (pendingMobileRefAdds.Count > 0)
                    {
                        mobileRefs.Add(pendingMobileRefAdds.Dequeue());
                    }

                    while (pendingMobileRefDeletes.Count > 0)
                    {
                        mobileRefs.Remove(pendingMobileRefDeletes.Dequeue());
                    }
                }
                catch (Exception e)
                {
                    // One failing object stops the rest of this pass, and any unprocessed pending
                    // queues. The next pass still waits for the interval.
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[WorldObjectPositionCache::Update Exceptions:] " + e.ToString());
                }

            }//End of if (ShardsSimulationTime.TimeMS > nextMobileUpdate)

        }//End of Update


        /// <summary>
        /// Updates an Objects Position in the Cache.
        /// </summary>
        /// <param name="_object"></param>
        public void UpdateObjectPosition(ThreadSafeObjectHandle _object, bool _mobileUpdate = false)
        {
            // A position without a value means the object has no world position, and it is dropped
            // from the cache.
            Vec3? worldPosition = ObjectHelpers.GetWorldPosition(_object);
            UpdateObjectPosition(_object, worldPosition, _mobileUpdate);

        }//End of UpdateObjectPosition


        /// <summary>
        /// Updates an Objects Position in the Cache.
        /// </summary>
        /// <param name="_object"></param>
        public void UpdateObjectPosition(ThreadSafeObjectHandle _object, Vec3? _worldPosition, bool _mobileUpdate = false)
        {
            if (_object == null)
                return;

            if (!_worldPosition.HasValue)
            {
                RemoveObject(_object);
                return;
            }

            UpdateObjectPosition(_object, _worldPosition.Value, _mobileUpdate);

        }//End of UpdateObjectPosition


        /// <summary>
        /// Updates an Objects Position in the Cache.
        /// </summary>
        /// <param name="_object"></param>
        public void UpdateObjectPosition(ThreadSafeObjectHandle _object, Vec3 _worldPosition, bool _mobileUpdate = false)
        {
            if (_object == null)
                return;

            // The lookup entry is kept here. If AddToGrid then fails, the stale entry stays until
            // it is overwritten or removed.
            RemoveFromGrid(_object, false);
            AddToGrid(_object, _worldPosition);

            // Newly seen mobile objects are only queued. They join mobileRefs at the next Update,
            // so the set is never changed during its own iteration.
            if (!_mobileUpdate &&
                ObjectHelpers.IsMobile(_object) && !mobileRefs.Contains(_object) )
            {
                pendingMobileRefAdds.Enqueue(_object);
            }

        }//End of UpdateObjectPositionInGrid


        /// <summary>
        /// Removes an object from the position cache.
        /// </summary>
        /// <param name="_object"></param>
        public void RemoveObject(ThreadSafeObjectHandle _object)
        {
            // Objects that were in the grid or are tracked as mobile are queued for removal from mobileRefs.
            bool wasRemoved = RemoveFromGrid(_object, true);
            if (wasRemoved || mobileRefs.Contains(_object) || pendingMobileRefAdds.Contains(_object))
            {
                pendingMobileRefDeletes.Enqueue(_object);
            }

        }//End of RemoveObject

        
        /// <summary>
        /// Performs an Add onto the Grid. 
        /// </summary>
        /// <param name="_object">The Object to Add to the Grid</param>
        private bool AddToGrid(ThreadSafeObjectHandle _object, Vec3 _worldPos)
        {
            if (null == _object)
                return false;

            try
            {
                GridLocation gridPos = GetGridPos(_worldPos);

                // x and y are uint, so the < 0 tests never hold. A negative position wraps through
                // the uint cast to a large value, which the >= checks then catch.
                if (gridPos.x < 0 || gridPos.x >= gridWidth ||
                    gridPos.y < 0 || gridPos.y >= gridHeight)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[WorldObjectPositionCache::AddToGrid][" + _object.ObjectId + "] Object has fallen off the map! " +
                    "Template: " + ObjectHelpers.GetCreationTemplate(_object) +
                    " Pos: " + _worldPos.ToString());
                    return false;
                }

                // Creates the cell's element on first use.
                WorldObjectGridElement gridElement = GetGridElement(gridPos, true);
                gridElement.LocalObjects.Add(_object);

                // Records the cell so a later remove needs no position.
                objectLookup[_object.ObjectId] = gridPos;

                return true;
            }
            catch (Exception e)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[WorldObjectPositionCache::AddToGrid] Object has fallen off the map! " +
                    "(Unexpected Error) Exception: " + e.Message);
                return false;
            }
            
        }//End of AddToGrid


        /// <summary>
        /// Performs a Remove onto the Grid.
        /// </summary>
        /// <param name="_object"></param>
        private bool RemoveFromGrid(ThreadSafeObjectHandle _object, bool _removeLookup = true)
        {
            if (null == _object)
            {
                return false;
            }

            GridLocation gridPos;
            // Objects with no lookup entry, for example ones that fell off the map, are reported
            // as not removed.
            if (objectLookup.TryGetValue(_object.ObjectId, out gridPos))
            {
                WorldObjectGridElement gridElement = GetGridElement(gridPos, false);
                if(gridElement != null)
                {
                    // List.Remove takes out only the first match. The entry is kept when
                    // _removeLookup is false, because a re-add follows straight after.
                    gridElement.LocalObjects.Remove(_object);
                    if(_removeLookup)
                        objectLookup.Remove(_object.ObjectId);

                    return true;
                }

            }

            return false;

        }//End of RemoveFromGrid


        /// <summary>
        /// Gets the Grid Position based on the Provided World Position.
        /// </summary>
        /// <param name="_worldPos">The Local World Position</param>
        /// <returns>The Internal Grid Location.</returns>
        private GridLocation GetGridPos(Vec3 _worldPos)
        {
            float xGridPos = (_worldPos.X + mapWidthOffset) / c_cacheGridElementSize;
            float yGridPos = (_worldPos.Z + mapHeightOffset) / c_cacheGridElementSize;

            // Truncating cast: positions between -16 and 0 after the offset land in cell 0.
            // Example: world X 10 with width 512 gives (10+256)/16 = 16.6, which is cell 16.
            GridLocation gridPos = new GridLocation { x = (uint)xGridPos, y = (uint)yGridPos };
            return gridPos;
        }//End of GetGridPos


        /// <summary>
        /// Gets any Grid Element.
        /// </summary>
        /// <param name="_pos"></param>
        /// <param name="_createIfNotExist"></param>
        /// <returns></returns>
        private WorldObjectGridElement GetGridElement(GridLocation _pos, bool _createIfNotExist)
        {
            return GetGridElement(_pos.x, _pos.y, _createIfNotExist);
        }//End of GetGridElement


        /// <summary>
        /// Gets any Grid Element.
        /// </summary>
        /// <param name="_posX"></param>
        /// <param name="_posY"></param>
        /// <param name="_createIfNotExist"></param>
        /// <returns></returns>
        private WorldObjectGridElement GetGridElement(uint _posX, uint _posY, bool _createIfNotExist)
        {
            WorldObjectGridElement _worldElement = null;

            // No bounds checks here. Callers must pass indices below gridWidth and gridHeight, or
            // the array throws.
            int index = worldObjectGridLookup[_posX, _posY];
            if (index == 0 && _createIfNotExist == true)
            {
                _worldElement = new WorldObjectGridElement();
                // The new index is the list count before the add, so it is never 0.
                worldObjectGridLookup[_posX, _posY] = worldObjectGridElements.Count;
                worldObjectGridElements.Add(_worldElement);
            }
            else if(index != 0)
            {
                // Elements are never taken out of the list, so stored indices stay valid even when
                // a cell empties.
                _worldElement = worldObjectGridElements[index];
            }

            return _worldElement;
        }//End of GetGridElement


        /// <summary>
        /// Period for re-indexing mobile objects, in simulation milliseconds.
        /// </summary>
        public static readonly ulong c_mobileUpdateFreqMS = 100;

        /// <summary>
        /// Side length of one grid cell in world units. It is used for sizing and for every lookup.
        /// </summary>
        public static readonly int c_cacheGridElementSize = 16;
   
        /// <summary>
        /// The Lookup Index from a Given Grid Location.
        /// </summary>
        private int[,] worldObjectGridLookup;

        /// <summary>
        /// The List of GridElements. The Index 0 is always a Null Grid Element.
        /// </summary>
        private List<WorldObjectGridElement> worldObjectGridElements = new List<WorldObjectGridElement>();

        /// <summary>
        /// The Looup of an Object and its Grid Location.  This speeds up the Update and Remove cases.
        /// </summary>
        private Dictionary<ulong, GridLocation> objectLookup = new Dictionary<ulong, GridLocation>();

        /// <summary>
        /// Mobile objects need to constantly update their position
        /// </summary>
        private HashSet<ThreadSafeObjectHandle> mobileRefs = new HashSet<ThreadSafeObjectHandle>();

        /// <summary>
        /// Starts at 0, so the first Update with a time above 0 runs a pass.
        /// </summary>
        private ulong nextMobileUpdate = 0;

        private uint mapWidth = 0;
        /// <summary>
        /// Half the map width, added to world X so that a centred map starts at 0.
        /// </summary>
        private uint mapWidthOffset = 0;
        private uint mapHeight = 0;
        private uint mapHeightOffset = 0;

        private uint gridWidth = 0;
        private uint gridHeight = 0;

        private Queue<ThreadSafeObjectHandle> pendingMobileRefAdds = new Queue<ThreadSafeObjectHandle>();
        private Queue<ThreadSafeObjectHandle> pendingMobileRefDeletes = new Queue<ThreadSafeObjectHandle>();
    }
}
