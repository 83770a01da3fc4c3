/*
 * Keeps one shared collision map for the world and converts game objects into entries in it. Each
 * object's local collision bounds are moved into world space by its position, rotation and scale.
 * Each is then flattened to a 2D rectangle that keeps its top Y as a height, and stored under the
 * object id; static bounds go in under a permanent id instead. Initialize must run before the add,
 * remove, update, query and load calls, since they use the map field without a null check;
 * DestroyCollisionMap drops it. Path queries turn up to five nearby mobiles into circles and pass
 * them to the map as extra obstacles.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Xml.Serialization;
using CoreUtil;
using CoreMessage;
using KeraLua;
using NLua;
using ShardsXml;
using ServerShared;
using Interoperability;
using System.Collections.Concurrent;
using CoreUtil.ShardEngineMath;

namespace Gameplay
{
    public static class GameplayCollision
    {
        #region Static Functions
        /// <summary>
        /// Yields a body circle at the mobile's current position. If its destination is more than
        /// one body diameter away, it also yields a second circle of the same radius there, so a
        /// moving mobile also blocks where it is heading. Yields nothing when the object has no
        /// world position.
        /// </summary>
        private static IEnumerable<MobileCollisionEntry> GetCollisionEntriesForMobile(ThreadSafeObjectHandle _object)
        {
            Vec3? objectPosition = ObjectHelpers.GetWorldPosition(_object);
            if (!objectPosition.HasValue)
                yield break;

            Vec3 position = objectPosition.Value;
            Vec3 destination = ObjectHelpers.GetMobileDestination(_object);

            // If the BaseComponentModel read does not run, the scale stays zero and so does the
            // radius.
            Vec3 objectScale = Vec3.Zero;
            _object.ExecuteReadOnly<BaseComponentModel>((item) =>
            {
                objectScale = item.Scale;
            });

            double bodyOffset = ObjectHelpers.GetSharedObjectProperty<double>(_object, "BodyOffset");
            // The radius is the shared BodyOffset property times the vertical scale; for example,
            // a BodyOffset of 0.5 with scale Y of 2 gives a radius of 1.
            float bodyRadius = (float)(bodyOffset * objectScale.Y);

            yield return new MobileCollisionEntry()
            {
                ObjectId = _object.ObjectId,
                Center = new Vec2(position),
                Radius = bodyRadius
            };

            // The distance is measured in 3D, so a height difference counts too. Example with
            // radius 1, the mobile at (0,0,0) and heading to (3,0,0): 3 exceeds 2, so a second
            // circle is yielded at (3,0). A destination 1.5 away is skipped, because its circle
            // would overlap the first.
            if (position.Distance(destination) > bodyRadius * 2)
            {
                yield return new MobileCollisionEntry() { ObjectId = _object.ObjectId, Center = new Vec2(destination), Radius = bodyRadius };
            }
        }

        /// <summary>
        /// Builds the world-space footprints of an object's collision bounds, or an empty array
        /// when any needed component or position is missing. Each local Rect3 is transformed,
        /// flattened to a Rect2 and keeps its top Y as Height. Mobiles get rotation only about Y,
        /// taken from their facing.
        /// </summary>
        private static CollisionEntry[] GetCollisionEntriesForObject(ThreadSafeObjectHandle _object)
        {
            Vec3 objectPos = Vec3.Zero;
            Vec3 objectRot = Vec3.Zero;
            // Defaults to unit scale, which mobiles keep if their BaseComponentModel read does not
            // run; the mobile circle code falls back to zero instead.
            Vec3 objectScale = new Vec3(1, 1, 1);
            Rect3[] localBounds = null;
            // Objects without a collision component produce no entries.
            if (!_object.ExecuteReadOnly<CollisionComponentModel>((model) =>
            {
                localBounds = model.Bounds.ToArray();
            }))
            {
                return new CollisionEntry[0];
            }

            if (ObjectHelpers.IsMobile(_object))
            {
                Vec3? mobilePos = ObjectHelpers.GetWorldPosition(_object);
                if (!mobilePos.HasValue)
                    return new CollisionEntry[0];

                objectPos = mobilePos.Value;
                Vec3 objectDest = ObjectHelpers.GetMobileDestination(_object);
                objectRot = new Vec3(0, ObjectHelpers.GetFacing(_object), 0);

                _object.ExecuteReadOnly<BaseComponentModel>((item) =>
                {
                    objectScale = item.Scale;
                });

                // Entries at the current position come first, followed by the same bounds placed
                // at the destination, so the array holds twice as many entries as there are local
                // bounds.
                return localBounds.Select((bound) =>
                {
                    Rect3 worldBounds = CollisionPathMap.GetWorldCollisionBounds(objectPos, objectRot, objectScale, bound);
                    CollisionEntry entry = new CollisionEntry()
                    {
                        CollisionBounds = new Rect2(worldBounds),
                        Height = worldBounds.GetMaxY(),
                    };
                    return entry;
                }).Concat(
                localBounds.Select((bound) =>
                {
                    Rect3 worldBounds = CollisionPathMap.GetWorldCollisionBounds(objectDest, objectRot, objectScale, bound);
                    CollisionEntry entry = new CollisionEntry()
                    {
                        CollisionBounds = new Rect2(worldBounds),
                        Height = worldBounds.GetMaxY(),
                    };
                    return entry;
                })).ToArray();
            }
            else
            {
                // Non-mobiles take position and rotation from their world position component
                // rather than the mobile helpers, and each missing component yields an empty
                // result.
                if (!_object.ExecuteReadOnly<BaseComponentModel>((model) =>
                {
                    objectScale = model.Scale;
                }))
                {
                    return new CollisionEntry[0];
                }

                if (!_object.ExecuteReadOnly<WorldPositionComponentModel>((model) =>
                {
                    objectPos = model.Position;
                    objectRot = model.Rotation;
                }))
                {
                    return new CollisionEntry[0];
                }

                if (!_object.ExecuteReadOnly<CollisionComponentModel>((model) =>
                {
                    localBounds = model.Bounds.ToArray();
                }))
                {
                    return new CollisionEntry[0];
                }

                return localBounds.Select((bound) =>
                {
                    Rect3 worldBounds = CollisionPathMap.GetWorldCollisionBounds(objectPos, objectRot, objectScale, bound);
                    CollisionEntry entry = new CollisionEntry()
                    {
                        CollisionBounds = new Rect2(worldBounds),
                        Height = worldBounds.GetMaxY(),
                    };
                    return entry;
                }).ToArray();
            }
        }

        /// <summary>
        /// Shared by every map-using method here; it is null until Initialize runs and again after
        /// DestroyCollisionMap.
        /// </summary>
        private static CollisionPathMap collisionMap;

        /// <summary>
        /// Creates a fresh map sized by the given extents, replacing any map held before along with
        /// every entry it had.
        /// </summary>
        public static void Initialize(Vec2 _mapExtents)
        {
            collisionMap = new CollisionPathMap(_mapExtents);
        }

        public static void DestroyCollisionMap()
        {
            collisionMap = null;
        }

        /// <summary>
        /// Adds dynamic entries keyed by the object id; an object that ShouldIgnoreCollision
        /// rejects (no bounds, held in a container, or mobile) adds nothing.
        /// </summary>
        public static void AddObjectToCollisionMap(ThreadSafeObjectHandle _object)
        {
            if (ShouldIgnoreCollision(_object))
                return;

            var entries = GetCollisionEntriesForObject(_object);
            foreach (var item in entries)
                collisionMap.AddDynamicCollisionEntry(_object.ObjectId, item);
        }

        /// <summary>
        /// Static bounds are placed with the caller's transform and stored under a permanent id
        /// rather than an object id. The Select is lazy, so each transform runs inside the foreach.
        /// </summary>
        public static void AddStaticBoundsToCollisionMap(uint _permanentId, Vec3 _objectPos, Vec3 _objectRot, Vec3 _objectScale, List<Rect3> _localBounds)
        {
            IEnumerable<CollisionEntry> entries = _localBounds.Select((bound) =>
            {
                Rect3 worldBounds = CollisionPathMap.GetWorldCollisionBounds(_objectPos, _objectRot, _objectScale, bound);
                CollisionEntry entry = new CollisionEntry
                {
                    CollisionBounds = new Rect2(worldBounds),
                    Height = worldBounds.GetMaxY()
                };

                return entry;
            });

            foreach (var item in entries)
                collisionMap.AddPermanentCollisionEntry(_permanentId, item);
        }

        /// <summary>
        /// Returns true whatever the map finds under that id.
        /// </summary>
        public static bool RemovePermanentObjectFromCollisionMap(uint _permanentId, Vec2 _objectPos)
        {
            collisionMap.RemoveCollisionEntriesForPermanentObject(_permanentId, _objectPos);
            return true;
        }

        /// <summary>
        /// Returns false, removing nothing, when the object is ignored or has no world position;
        /// otherwise it asks the map to remove entries under the object's id, passing its current
        /// 2D position, and returns true.
        /// </summary>
        public static bool RemoveObjectFromCollisionMap(ThreadSafeObjectHandle _objectRef)
        {
            if (ShouldIgnoreCollision(_objectRef))
                return false;

            var objectPos = ObjectHelpers.GetWorldPosition(_objectRef);
            if (!objectPos.HasValue)
                return false;

            collisionMap.RemoveCollisionEntriesForObject(_objectRef.ObjectId, new Vec2(objectPos.Value));
            return true;
        }

        /// <summary>
        /// Refreshes an object's entries after it changes by dropping the old set and adding a
        /// newly computed one.
        /// </summary>
        public static void UpdateCollisionForObject(ThreadSafeObjectHandle _object)
        {
            Vec3? objectPos = ObjectHelpers.GetWorldPosition(_object);
            if (!objectPos.HasValue)
                return; //trusting that closeObject/deleteObject are going to be sent separately for every shard skirting

            if (ShouldIgnoreCollision(_object))
            {
                //handle the case where _object was being added to the collisionMap but we should have no collision now
                collisionMap.RemoveCollisionEntriesForObject(_object.ObjectId, new Vec2(objectPos.Value));
                return;
            }

            var newEntries = GetCollisionEntriesForObject(_object);
            // The old entries under this id are removed before the new ones are added, so both
            // sets never stay in the map together.
            collisionMap.RemoveCollisionEntriesForObject(_object.ObjectId, new Vec2(objectPos.Value));

            foreach (var item in newEntries)
                collisionMap.AddDynamicCollisionEntry(_object.ObjectId, item);
        }

        /// <summary>
        /// Finds a path through the map, treating up to five nearby mobiles, taken in enumeration
        /// order, as circular obstacles. When a requester is given and is not moving, any circle
        /// containing the start point is set to null, so a mob overlapping the start does not block
        /// the path at its own beginning. The array keeps its length, with null gaps.
        /// </summary>
        public static IEnumerable<Vec2> PathTo(Vec3 _startPos, Vec3 _endPos, IEnumerable<ThreadSafeObjectHandle> _nearbyMobs = null, bool _findNearestLocation = false, ThreadSafeObjectHandle _requester = null, bool _ismoving = false, bool _moveAsCloseAsPossible = false, int _nodeSearchRadius = 3)
        {
            // Each mobile can contribute one or two circles, so this yields at most ten entries,
            // or null when no nearby mobs are given.
            var mobs = _nearbyMobs?.Take(5)?.SelectMany(mob => GetCollisionEntriesForMobile(mob)).ToArray();

            if (mobs != null && _requester != null && !_ismoving)
            {
                for (int i = mobs.Length - 1; i >= 0; i--)
                {
                    if (mobs[i].IsPointInCircle(_startPos))
                    {
                        mobs[i] = null;
                    }
                }
            }

            var path = collisionMap.PathTo(_startPos, _endPos, mobs, _findNearestLocation, _moveAsCloseAsPossible, _nodeSearchRadius);

            return path;
        }

        /// <summary>
        /// Checks a straight move against the map. Collision under the requester's id is ignored,
        /// or id 0 when there is no requester. The same mobile circles as in PathTo are used, but
        /// here none are removed for containing the start.
        /// </summary>
        public static Vec2 EvaluatePathSegment(Vec2 _startPos, Vec2 _endPos, ThreadSafeObjectHandle _requester = null, IEnumerable<ThreadSafeObjectHandle> _nearbyMobs = null)
        {
            Vec2 blockedSpot = Vec2.Zero;
            var mobs = _nearbyMobs?.Take(5)?.SelectMany(mob => GetCollisionEntriesForMobile(mob)).ToArray();
            ulong ignoreObjectId = _requester != null ? _requester.ObjectId : 0;

            var result = collisionMap.EvaluatePathSegment(_startPos, _endPos, ignoreObjectId, mobs);
            return result;
        }

        public static bool IsPassable(Vec3 _location)
        {
            return collisionMap.IsPassable(_location);
        }

        public static IEnumerable<KeyValuePair<ulong, CollisionEntry>> GetDynamicCollisionEntriesForLoc(Vec3 _location)
        {
            return collisionMap.GetDynamicCollisionEntriesForLoc(_location);
        }

        public static IEnumerable<KeyValuePair<uint, CollisionEntry>> GetPermanentCollisionEntriesForLoc(Vec3 _location)
        {
            return collisionMap.GetPermanentCollisionEntriesForLoc(_location);
        }

        public static StaticCollisionEntry? GetStaticCollisionEntryForLoc(Vec3 _location)
        {
            return collisionMap.GetStaticCollisionEntryForLoc(_location);
        }

        /// <summary>
        /// Checks sight between the two points projected to 2D, at the given height.
        /// </summary>
        public static bool HasLineOfSight(Vec3 _source, Vec3 _dest, float _height)
        {
            return collisionMap.HasLineOfSight(new Vec2(_source), new Vec2(_dest), _height);
        }

        /// <summary>
        /// Returns false without asking the map when the target has no world position; otherwise it
        /// passes the target's id to the map along with its 2D position.
        /// </summary>
        public static bool HasLineOfSight(Vec3 _source, ThreadSafeObjectHandle _targetObject, float _height)
        {
            Vec3? targetPos = ObjectHelpers.GetWorldPosition(_targetObject);
            if (!targetPos.HasValue)
                return false;

            return collisionMap.HasLineOfSight(new Vec2(_source), new Vec2(targetPos.Value), _height, _targetObject.ObjectId);
        }

        /// <summary>
        /// A generated map takes priority and returns early. Otherwise static collision is read
        /// from StaticCollision.xml, located through the settings with mod overrides allowed. A
        /// missing file is logged as information and no static collision is loaded. Any exception
        /// while locating or reading is logged as critical and swallowed, so the caller carries on.
        /// </summary>
        public static void LoadStaticCollisionMap(AARect2? _outerBounds)
        {
            if (GameplayModule.MapGenerator != null)
            {
                collisionMap.LoadStaticCollisionFromGeneratedMap(GameplayModule.MapGenerator, _outerBounds);
                return;
            }

            try
            {
                string colFilePath = GameplayModule.ServerInstance.Settings.GetMapDataFilePath("StaticCollision.xml", DataFileRequestType.ModOverride);
                if (colFilePath == null || !File.Exists(colFilePath))
                {
                    ShardEngineDebug.DebugLog(System.Diagnostics.TraceEventType.Information, "[GameplaySimulation][StaticCollision] No static collision for map "
                        + GameplayModule.ServerInstance.Settings.WorldName);
                    return;
                }

                // The file is opened read-only with shared read access, and the using block closes
                // it even if loading throws.
                using (FileStream file = new FileStream(colFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    collisionMap.LoadStaticCollisionData(file, _outerBounds);
                }
            }
            catch (Exception e)
            {
                ShardEngineDebug.DebugLog(System.Diagnostics.TraceEventType.Critical, "[GameplaySimulation][StaticCollision] Load failed for map "
                        + GameplayModule.ServerInstance.Settings.WorldName);
                ShardEngineDebug.LogException(e);
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// True means the object must not be in the map. That is the case when it has no collision
        /// bounds (hasBounds also stays false when there is no collision component), when it sits
        /// in a container, or when it is mobile. Mobiles are represented as circles during path
        /// queries instead.
        /// </summary>
        private static bool ShouldIgnoreCollision(ThreadSafeObjectHandle _object)
        {
            bool hasBounds = false;
            _object.ExecuteReadOnly<CollisionComponentModel>((model) =>
            {
                hasBounds = (model.Bounds.Count > 0);
            });

            if (!hasBounds)
            {
                return true;
            }

            if (ObjectHelpers.IsInContainer(_object, false))
                return true;

            if (ObjectHelpers.IsMobile(_object))
                return true;

            return false;
        }
        #endregion
    }
}
