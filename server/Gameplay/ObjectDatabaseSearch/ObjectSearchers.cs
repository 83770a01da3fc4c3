/*
 * Defines the filters that an object database search applies to candidate objects. One family
 * tests live objects reached through ThreadSafeObjectHandle, and the other tests PermanentObject
 * records. Each filter exposes SearchRange and SearchCenter as a circular area hint. NewSearch is
 * called with the source object before any Match calls, because it captures per-search state such
 * as the source position or a resolved region. Match then runs once per candidate. The Multi
 * classes combine filters with AND or OR semantics. Equals and GetHashCode compare filters by
 * their criteria, and LuaClass exposes each filter to scripts under the given name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CoreUtil;
using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;
using NLua;
using ShardsXML.TagDefinitions;

namespace Gameplay.ObjectDatabaseSearch
{
    /// <summary>
    /// Matches objects whose client id and asset bundle carry a tag named ObjTag, optionally
    /// limited to a circle around the source object.
    /// </summary>
    [LuaClass(Name = "SearchHasObjectTag")]
    public class HasObjectTagSearcher : ObjectSearcher
    {
        /// <summary>
        /// Compared against the Name of each tag returned for the target's client id and asset
        /// bundle.
        /// </summary>
        public string ObjTag;
        /// <summary>
        /// Set by the constructor whenever a range was given. When false, SearchRange reports
        /// float.MaxValue and Match skips the distance test.
        /// </summary>
        public bool CheckRange;

        /* We only check the search range on Match(), since it's faster to check the search center from the source object's current location than it is to calculate all coordinate distances between the two. */
        private Vec2 searchPos;
        private float maxRange;
        /// <summary>
        /// float.MaxValue marks the search as unbounded when no range is in use.
        /// </summary>
        public override float SearchRange => CheckRange ? maxRange : float.MaxValue;
        public override Vec2 SearchCenter => searchPos;

        /// <summary>
        /// Caches the tag result per (client id, asset bundle) pair, so objects sharing a kind pay
        /// for the tag lookup only once. The cache lives on the instance and carries over between
        /// searches that reuse it.
        /// </summary>
        private Dictionary<KeyValuePair<uint, string>, bool> cachedValues = new Dictionary<KeyValuePair<uint, string>, bool>();

        /// <summary>
        /// -1 is the only value that leaves range checking off. Any other value, including 0,
        /// enables it.
        /// </summary>
        public HasObjectTagSearcher(string _objTag, float _maxRange = -1)
        {
            ObjTag = _objTag;
            if (_maxRange != -1)
            {
                maxRange = _maxRange;
                CheckRange = true;
            }
        }

        /// <summary>
        /// When ranged, this snapshots the source's 2D world position as the circle center. It
        /// returns false if the source has no world position.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (CheckRange)
            {
                Vec3? possiblePos = ObjectHelpers.GetWorldPosition(_sourceObj);
                if (!possiblePos.HasValue)
                    return false;
                searchPos = new Vec2(possiblePos.Value);
            }
            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // Both values are read inside ExecuteReadOnly and copied out, so the lookup below runs
            // outside that callback.
            uint iconId = 0;
            string customAssetBundle = null;
            _targetObj.ExecuteReadOnly((BaseComponentModel item) =>
            {
                iconId = item.ClientId;
                customAssetBundle = item.CustomAssetBundle;
            });
            bool lookedupVal;
            var tag = new KeyValuePair<uint, string>(iconId, customAssetBundle);
            if (!cachedValues.TryGetValue(tag, out lookedupVal))
            {
                // Any() stops at the first tag whose name equals ObjTag.
                lookedupVal = ObjectProvider.GetObjectTagsForClientId(iconId, customAssetBundle).Any(item => item.Name == ObjTag);
                cachedValues[tag] = lookedupVal;
            }
            // The tag test runs before the distance test, so untagged objects never need a
            // position lookup.
            if (!lookedupVal)
                return false;
            if (CheckRange)
            {
                Vec3? targetPos = ObjectHelpers.GetWorldPosition(_targetObj);
                if (!targetPos.HasValue)
                    return false;
                Vec2 theirPos = new Vec2(targetPos.Value);
                // Squared distances avoid a square root. For example, with maxRange 10 the limit
                // is 100, and a target offset by (6, 8) gives 36 + 64 = 100, which still matches
                // because the test is <=.
                return searchPos.DistanceSquared(theirPos) <= (maxRange * maxRange);
            }
            return true;
        }

        /// <summary>
        /// Equality considers ObjTag only; range settings do not take part.
        /// </summary>
        public override bool Equals(object obj)
        {
            HasObjectTagSearcher other = obj as HasObjectTagSearcher;
            if (other == null) return false;
            return ObjTag == other.ObjTag;
        }

        public override int GetHashCode()
        {
            // A null tag hashes to 0, which keeps GetHashCode consistent with Equals, where two
            // null tags compare equal.
            if (ObjTag == null) return 0;
            return ObjTag.GetHashCode();
        }
    }

    /// <summary>
    /// Matches objects whose script engine model lists ModuleName among its attached modules,
    /// optionally within a circle around the source.
    /// </summary>
    [LuaClass(Name = "SearchModule")]
    public class AttachedModuleSearcher : ObjectSearcher
    {
        public bool CheckRange;
        public string ModuleName;

        /* We only check the search range on Match(), since it's faster to check the search center from the source object's current location than it is to calculate all coordinate distances between the two. */
        private Vec2 searchPos;
        private float maxRange;
        public override float SearchRange => CheckRange ? maxRange : float.MaxValue;
        public override Vec2 SearchCenter => searchPos;

        /// <summary>
        /// As with the tag searcher, only -1 disables the range check.
        /// </summary>
        public AttachedModuleSearcher(string _moduleName, float _maxRange = -1)
        {
            ModuleName = _moduleName;
            if (_maxRange != -1)
            {
                maxRange = _maxRange;
                CheckRange = true;
            }
        }

        /// <summary>
        /// Records the source's 2D position as the circle center when ranged. It returns false if
        /// the source has no world position.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (CheckRange)
            {
                Vec3? possiblePos = ObjectHelpers.GetWorldPosition(_sourceObj);
                if (!possiblePos.HasValue)
                    return false;
                searchPos = new Vec2(possiblePos.Value);
            }
            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // Here the distance test comes first, so out-of-range objects are rejected before the
            // module list is read.
            if (CheckRange)
            {
                Vec3? targetPos = ObjectHelpers.GetWorldPosition(_targetObj);
                if (!targetPos.HasValue)
                    return false;
                Vec2 theirPos = new Vec2(targetPos.Value);
                if(searchPos.DistanceSquared(theirPos) > (maxRange * maxRange))
                {
                    return false;
                }
            }

            bool result = false;

            // result stays false if the callback never sets it.
            _targetObj.ExecuteReadOnly((ScriptEngineModel item) =>
            {
                result = item.AttachedModules.Contains(ModuleName);
            });

            return result;
        }

        public override bool Equals(object obj)
        {
            AttachedModuleSearcher other = obj as AttachedModuleSearcher;
            if (other == null) return false;
            return ModuleName == other.ModuleName;
        }

        public override int GetHashCode()
        {
            return ModuleName.GetHashCode();
        }
    }

    /// <summary>
    /// Matches objects that lie directly in the world rather than inside a container.
    /// </summary>
    [LuaClass(Name = "SearchObjectsInWorld")]
    public class ObjectsInWorldSearcher : ObjectSearcher
    {
        /// <summary>
        /// ThreadStatic gives each thread its own instance, created lazily on first access to
        /// Instance.
        /// </summary>
        [ThreadStatic]
        private static ObjectsInWorldSearcher TheInstance;

        public static ObjectsInWorldSearcher Instance
        {
            get
            {
                if (TheInstance == null)
                    TheInstance = new ObjectsInWorldSearcher();
                return TheInstance;
            }
        }

        /// <summary>
        /// A container id of 0 means the object has no container. An id that does not resolve to a
        /// valid object is also treated as loose in the world. Only an object inside a live
        /// container is rejected.
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            ulong containerId = 0;
            _targetObj.ExecuteReadOnly<BasePositionComponentModel>((model) => { containerId = model.ContainerId; });
            if (containerId == 0)
                return true;
            ThreadSafeObjectHandle container;
            ObjectDatabase.Instance.TryGetObjectById(containerId, out container);
            if (container == null || !container.IsValid())
                return true;
            return false;
        }

        public override bool Equals(object obj)
        {
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Matches objects whose outermost enclosing container has the stored id, at any nesting depth.
    /// </summary>
    [LuaClass(Name = "SearchTopmostContainer")]
    public class TopmostContainerSearcher : ObjectSearcher
    {
        public ulong TopmostContainerId;

        public TopmostContainerSearcher(LuaGameObj _containerObj)
        {
            TopmostContainerId = _containerObj.Id;
        }

        public TopmostContainerSearcher(ulong _containerId)
        {
            TopmostContainerId = _containerId;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // A null result from GetTopmostContainer, which makes Match return false, is tested
            // before ObjectId is read.
            var topLevelContainer = ObjectHelpers.GetTopmostContainer(_targetObj);
            return topLevelContainer != null && topLevelContainer.ObjectId == TopmostContainerId;
        }

        public override bool Equals(object obj)
        {
            TopmostContainerSearcher other = obj as TopmostContainerSearcher;
            if (other == null) return false;
            return TopmostContainerId == other.TopmostContainerId;
        }

        public override int GetHashCode()
        {
            return TopmostContainerId.GetHashCode();
        }
    }

    /// <summary>
    /// Exposes a container through SearchContainer. Match accepts every candidate, so the contents
    /// of that container decide what is returned.
    /// </summary>
    [LuaClass(Name = "SearchContainer")]
    public class ContainerSearcher : ObjectSearcher
    {
        /* Accept all objects contained in another container. */
        private ThreadSafeObjectHandle containerObj;

        /// <summary>
        /// A range of 0 at the origin gives no spatial area; the container, not a circle, bounds
        /// this search.
        /// </summary>
        public override float SearchRange => 0;
        public override Vec2 SearchCenter => Vec2.Zero;

        public override ThreadSafeObjectHandle SearchContainer => containerObj;

        public ContainerSearcher(LuaGameObj _containerObj)
        {
            // containerObj holds whatever handle TryGetObjectById produces for the Lua object's
            // id.
            ObjectDatabase.Instance.TryGetObjectById(_containerObj.Id, out containerObj);
        }

        public ContainerSearcher(ulong _containerId)
        {
            ObjectDatabase.Instance.TryGetObjectById(_containerId, out containerObj);
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            ContainerSearcher other = obj as ContainerSearcher;
            if (other == null) return false;
            // Compared by reference equality of the handles unless the handle type overloads ==.
            return containerObj == other.containerObj;
        }

        public override int GetHashCode()
        {
            return containerObj.GetHashCode();
        }
    }

    /// <summary>
    /// Combines searchers with AND: a candidate must pass every one.
    /// </summary>
    [LuaClass(Name = "SearchMulti")]
    public class MultiSearcher : ObjectSearcher
    {
        /// <summary>
        /// 0 means no hash has been computed yet. The Searchers setter resets it so a replaced list
        /// gets a fresh hash.
        /// </summary>
        private int hashCode;
        private List<ObjectSearcher> searchers;
        /// <summary>
        /// The tightest child range is used as the area hint, because under AND semantics no match
        /// can lie outside it. For example, children with ranges 50 and float.MaxValue give 50 and
        /// that child's center.
        /// </summary>
        public override float SearchRange => smallestRangeSearcher.SearchRange;
        public override Vec2 SearchCenter => smallestRangeSearcher.SearchCenter;
        public List<ObjectSearcher> Searchers
        {
            get
            {
                return searchers;
            }
            set
            {
                searchers = value;
                hashCode = 0;
            }
        }

        /// <summary>
        /// Copies the values of the Lua table into a new list and then disposes the table, so the
        /// searcher keeps no reference to it. counter is the 1-based position reported in the
        /// exception for an entry that is not an ObjectSearcher.
        /// </summary>
        public MultiSearcher(LuaTable _searchers)
        {
            List<ObjectSearcher> searchers = new List<ObjectSearcher>();
            int counter = 0;
            foreach (object o in _searchers.Values)
            {
                ++counter;
                ObjectSearcher filter = o as ObjectSearcher;
                if (filter == null)
                    throw new ArgumentException("SearchMulti(): Invalid parameter " + counter + ": " + o);
                searchers.Add(filter);
            }
            Searchers = searchers;
            _searchers.Dispose();
        }

        public MultiSearcher()
        {
            Searchers = new List<ObjectSearcher>();
        }

        /// <summary>
        /// All children must initialise. The first failure returns false, and later children do not
        /// get NewSearch.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            foreach (ObjectSearcher filter in Searchers)
            {
                if (!filter.NewSearch(_sourceObj))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Children are tested in list order and stop at the first failure, so cheap filters placed
        /// first save work.
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            foreach (ObjectSearcher filter in Searchers)
            {
                if (!filter.Match(_targetObj))
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            MultiSearcher other = obj as MultiSearcher;
            if (other == null) return false;
            // Order matters for equality: the same searchers in a different order are not equal.
            return Searchers.SequenceEqual(other.Searchers);
        }

        /// <summary>
        /// XOR is order-independent, so equal sequences always hash alike. If the combined XOR is
        /// 0, for example two identical children cancelling out, it is recomputed on every call.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode == 0)
            {
                foreach (ObjectSearcher searcher in Searchers)
                {
                    hashCode ^= searcher.GetHashCode();
                }
            }
            return hashCode;
        }

        /// <summary>
        /// First() needs at least one searcher; on an empty list it throws
        /// InvalidOperationException. Ties keep the earlier searcher.
        /// </summary>
        private ObjectSearcher smallestRangeSearcher
        {
            get
            {
                ObjectSearcher smallestRangeSearcher = searchers.First();
                foreach (var whichSearcher in searchers.Skip(1))
                {
                    if (whichSearcher.SearchRange < smallestRangeSearcher.SearchRange)
                    {
                        smallestRangeSearcher = whichSearcher;
                    }
                }
                return smallestRangeSearcher;
            }
        }
    }

    /// <summary>
    /// Combines searchers with OR: a candidate passes if any one child matches.
    /// </summary>
    [LuaClass(Name = "SearchMultiInclusive")]
    public class MultiInclusiveSearcher : ObjectSearcher
    {
        private int hashCode;
        private IEnumerable<ObjectSearcher> searchers;
        /// <summary>
        /// The widest child range is used so the area hint covers every branch. For example,
        /// children with ranges 10 and 40 give 40 and that child's center.
        /// </summary>
        public override float SearchRange => largestRangeSearcher.SearchRange;
        public override Vec2 SearchCenter => largestRangeSearcher.SearchCenter;
        public IEnumerable<ObjectSearcher> Searchers
        {
            get
            {
                return searchers;
            }
            set
            {
                searchers = value;
                hashCode = 0;
            }
        }

        /// <summary>
        /// Builds the list the same way as MultiSearcher: non-searcher entries throw with their
        /// 1-based position, and the Lua table is disposed after copying.
        /// </summary>
        public MultiInclusiveSearcher(LuaTable _searchers)
        {
            List<ObjectSearcher> searchers = new List<ObjectSearcher>();
            int counter = 0;
            foreach (object o in _searchers.Values)
            {
                ++counter;
                ObjectSearcher filter = o as ObjectSearcher;
                if (filter == null)
                    throw new ArgumentException("SearchMulti(): Invalid parameter " + counter + ": " + o);
                searchers.Add(filter);
            }
            Searchers = searchers;
            _searchers.Dispose();
        }

        public MultiInclusiveSearcher()
        {
            Searchers = new List<ObjectSearcher>();
        }

        /// <summary>
        /// Even under OR, every child must initialise, because Match may consult any of them.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            foreach (ObjectSearcher filter in Searchers)
            {
                if (!filter.NewSearch(_sourceObj))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first child that matches. With no children, nothing matches.
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            foreach (ObjectSearcher filter in Searchers)
            {
                if (filter.Match(_targetObj))
                    return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            MultiInclusiveSearcher other = obj as MultiInclusiveSearcher;
            if (other == null) return false;
            return Searchers.SequenceEqual(other.Searchers);
        }

        public override int GetHashCode()
        {
            if (hashCode == 0)
            {
                foreach (ObjectSearcher searcher in Searchers)
                {
                    hashCode ^= searcher.GetHashCode();
                }
            }
            return hashCode;
        }

        /// <summary>
        /// Like the AND variant, this needs a non-empty list, and ties keep the earlier searcher.
        /// </summary>
        private ObjectSearcher largestRangeSearcher
        {
            get
            {
                ObjectSearcher smallestRangeSearcher = searchers.First();
                foreach (var whichSearcher in searchers.Skip(1))
                {
                    if (whichSearcher.SearchRange > smallestRangeSearcher.SearchRange)
                    {
                        smallestRangeSearcher = whichSearcher;
                    }
                }
                return smallestRangeSearcher;
            }
        }
    }

    /// <summary>
    /// Restricts a search to one specific object, optionally also requiring it to pass a nested
    /// searcher.
    /// </summary>
    [LuaClass(Name = "SearchSingleObject")]
    public class SingleObjectSearcher : ObjectSearcher
    {
        /// <summary>
        /// Cached hash; 0 means not yet computed.
        /// </summary>
        int hashCode;
        private ThreadSafeObjectHandle targetObj;
        private ObjectSearcher searcher;
        public override float SearchRange => 0;
        public override Vec2 SearchCenter => Vec2.Zero;

        /// <summary>
        /// Hands the search engine the target handle directly; range 0 and center zero carry no
        /// area.
        /// </summary>
        public override ThreadSafeObjectHandle SearchTarget => targetObj;

        public SingleObjectSearcher(LuaGameObj _gameObj, ObjectSearcher _searcher = null)
        {
            searcher = _searcher;
            ObjectDatabase.Instance.TryGetObjectById(_gameObj.Id, out targetObj);
        }

        /// <summary>
        /// Without a nested searcher there is nothing to prepare, so this succeeds.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            return searcher == null || searcher.NewSearch(_sourceObj);
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // The cheap id comparison runs first, then validity, then the nested searcher, if any.
            if (_targetObj.ObjectId != targetObj.ObjectId)
                return false;
            if (!_targetObj.IsValid())
                return false;
            if (searcher != null)
            {
                if (!searcher.Match(_targetObj))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Handles every mix of null and non-null target and nested searcher. A field that is null
        /// on the other side is left out of the comparison, and both null on the other side
        /// requires both null here.
        /// </summary>
        public override bool Equals(object obj)
        {
            SingleObjectSearcher other = obj as SingleObjectSearcher;
            if (other == null) return false;
            if (other.targetObj == null && other.searcher == null)
            {
                return targetObj == null && searcher == null;
            }

            if (other.targetObj == null)
                return other.searcher.Equals(searcher);
            if (other.searcher == null)
                return other.targetObj.Equals(targetObj);
            return other.targetObj.Equals(targetObj) && other.searcher.Equals(searcher);

        }

        /// <summary>
        /// The hash combines the target handle with the nested searcher's hash when one is present.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode == 0)
            {
                hashCode = targetObj.GetHashCode();
                if (searcher != null)
                    hashCode ^= searcher.GetHashCode();
            }
            return hashCode;
        }
    }

    /// <summary>
    /// Base for filters over PermanentObject records. The defaults describe an unbounded search
    /// centred at the origin whose NewSearch always succeeds.
    /// </summary>
    public abstract class PermanentObjectSearcher
    {
        /// <summary>
        /// Collects LuaPermanentObj results for this searcher.
        /// </summary>
        public List<LuaPermanentObj> ResultList = new List<LuaPermanentObj>();
        public virtual float SearchRange => float.MaxValue;

        public virtual Vec2 SearchCenter => Vec2.Zero;
        public virtual bool NewSearch(ThreadSafeObjectHandle _sourceObj) { return true; }
        public abstract bool Match(PermanentObject _targetObj);
    }

    /// <summary>
    /// Matches permanent objects whose state entries hold a given value under a given key,
    /// optionally within a circle around the source.
    /// </summary>
    [LuaClass(Name = "PermanentObjSearchSharedStateEntry")]
    public class PermanentObjSharedStateEntrySearcher : PermanentObjectSearcher
    {
        private string sharedStateName;
        private object sharedStateValue;
        private float maxRange;
        private Vec2 searchPos;

        public override float SearchRange => maxRange;
        public override Vec2 SearchCenter => searchPos;

        /// <summary>
        /// The default float.MaxValue means no range check. Any smaller value limits matches to
        /// that distance from the source.
        /// </summary>
        public PermanentObjSharedStateEntrySearcher(string _sharedStateName, object _sharedStateValue, float _maxRange = float.MaxValue)
        {
            sharedStateName = _sharedStateName;
            sharedStateValue = _sharedStateValue;
            maxRange = _maxRange;
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            // no range, which means we don't care about source center
            if (maxRange == float.MaxValue)
                return true;

            if (_sourceObj == null)
                return false;

            Vec3? possiblePos = ObjectHelpers.GetWorldPosition(_sourceObj);

            if (!possiblePos.HasValue)
                return false;

            searchPos = new Vec2(possiblePos.Value);
            return true;
        }

        public override bool Match(PermanentObject _targetObj)
        {
            if (maxRange != float.MaxValue)
            {
                // The range test needs NewSearch to have stored searchPos first. It compares
                // squared distance against the squared range, so a range of 3 allows a squared
                // distance of up to 9.
                if (_targetObj.WorldPosition.Distance2Squared(new Vec3(searchPos)) > (maxRange * maxRange))
                {
                    return false;
                }
            }

            // Objects without any state entries never match.
            if (_targetObj.StateEntries == null)
                return false;

            object val = null;
            // object.Equals is type-sensitive: a stored boxed int 5 does not equal a double 5.0,
            // so the value passed in must have the same type as the stored one.
            return _targetObj.StateEntries.TryGetValue(sharedStateName, out val) && val.Equals(sharedStateValue);
        }

        public override bool Equals(object obj)
        {
            PermanentObjSharedStateEntrySearcher other = obj as PermanentObjSharedStateEntrySearcher;
            if (other == null)
                return false;

            // The two-argument Equals here is the static object.Equals, which tolerates null
            // values on either side.
            return (this.sharedStateName == other.sharedStateName && Equals(this.sharedStateValue, other.sharedStateValue) && this.maxRange == other.maxRange);
        }

        public override int GetHashCode()
        {
            return sharedStateName.GetHashCode() ^ sharedStateValue.GetHashCode() ^ maxRange.GetHashCode();
        }
    }

    /// <summary>
    /// Matches permanent objects whose visual state, as stored in the object database, equals the
    /// given name. It places no spatial limit on the search.
    /// </summary>
    [LuaClass(Name = "PermanentObjSearchVisualState")]
    public class PermanentObjSearchVisualStateSearcher : PermanentObjectSearcher
    {
        public override float SearchRange => float.MaxValue;
        public override Vec2 SearchCenter => new Vec2(0, 0f, 0);

        private string visualStateName;

        public PermanentObjSearchVisualStateSearcher(string _visualStateName)
        {
            visualStateName = _visualStateName;
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            return true;
        }

        public override bool Match(PermanentObject _targetObj)
        {
            // The current state is fetched from the database on every call, so changes between
            // searches are seen.
            return ObjectDatabase.Instance.GetPermanentObjectState(_targetObj.PermanentId) == visualStateName;
        }

        public override bool Equals(object obj)
        {
            PermanentObjSearchVisualStateSearcher other = obj as PermanentObjSearchVisualStateSearcher;
            if (other == null)
            {
                return false;
            }
            return this.visualStateName == other.visualStateName;
        }

        public override int GetHashCode()
        {
            return visualStateName.GetHashCode();
        }
    }

    /// <summary>
    /// Matches permanent objects within a circle of fixed radius around a fixed center, independent
    /// of any source object.
    /// </summary>
    [LuaClass(Name = "PermanentObjSearchRange")]
    public class PermanentObjSearchRangeSearcher : PermanentObjectSearcher
    {
        private float range;
        private Vec2 center;

        public override float SearchRange => range;
        public override Vec2 SearchCenter => center;

        /// <summary>
        /// The write-only setters let a caller move or resize the circle and reuse the instance.
        /// </summary>
        public float Range
        {
            set
            {
                range = value;
            }
        }

        /// <summary>
        /// Only the 2D projection of the given position is kept.
        /// </summary>
        public Vec3 Center
        {
            set
            {
                center = new Vec2(value);
            }
        }

        public PermanentObjSearchRangeSearcher(Vec3 _center, float _range)
        {
            range = _range;
            center = new Vec2(_center);
        }

        public PermanentObjSearchRangeSearcher(Vec2 _center, float _range)
        {
            range = _range;
            center = _center;
        }

        /// <summary>
        /// A zero range matches nothing, even an object exactly at the center.
        /// </summary>
        public override bool Match(PermanentObject _targetObj)
        {
            if (range == 0)
                return false;

            Vec3? possiblePos = new Vec3?(_targetObj.WorldPosition);

            if (!possiblePos.HasValue)
                return false;

            Vec2 theirPos = new Vec2(possiblePos.Value);
            // For example, with center (0, 0) and range 5 the limit is 25, and an object at (3, 4)
            // gives 9 + 16 = 25, so it matches.
            return center.DistanceSquared(theirPos) <= (range * range);
        }

        public override bool Equals(object obj)
        {
            PermanentObjSearchRangeSearcher other = obj as PermanentObjSearchRangeSearcher;
            if (other == null) return false;

            return range == other.range && center == other.center;
        }

        public override int GetHashCode()
        {
            return range.GetHashCode() ^ center.GetHashCode();
        }
    }

    /// <summary>
    /// Matches permanent objects whose world position lies inside a named world region.
    /// </summary>
    [LuaClass(Name = "PermanentObjSearchRegion")]
    public class PermanentObjSearchRegionSearcher : PermanentObjectSearcher
    {
        private string regionName;
        private GameRegion regionRef;
        public override float SearchRange => float.MaxValue;
        public override Vec2 SearchCenter => Vec2.Zero;

        public PermanentObjSearchRegionSearcher(string _regionName)
        {
            regionName = _regionName;
        }

        /// <summary>
        /// The region is looked up by name at the start of each search. An unknown name returns
        /// false, so the search cannot proceed.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            regionRef = ObjectDatabase.Instance.WorldDataManagerRef.GetRegion(regionName);
            if (regionRef == null)
                return false;

            return true;
        }

        /// <summary>
        /// This depends on NewSearch having set regionRef first.
        /// </summary>
        public override bool Match(PermanentObject _targetObj)
        {
            return regionRef.Contains(_targetObj.WorldPosition);
        }

        public override bool Equals(object obj)
        {
            PermanentObjSearchRegionSearcher other = obj as PermanentObjSearchRegionSearcher;
            if (other == null)
                return false;

            return this.regionName == other.regionName;
        }

        public override int GetHashCode()
        {
            return regionName.GetHashCode();
        }
    }

    /// <summary>
    /// Matches permanent objects whose world position lies inside a fixed Rect2 area.
    /// </summary>
    [LuaClass(Name = "PermanentObjSearchRect")]
    public class PermanentObjSearchRect : PermanentObjectSearcher
    {
        private Rect2 area;
        /// <summary>
        /// Half the diagonal is the radius from the center that reaches the corners. For example, a
        /// 6 by 8 area has diagonal 10 and gives range 5.
        /// </summary>
        public override float SearchRange => area.Diagonal / 2;
        public override Vec2 SearchCenter => area.Center;

        public PermanentObjSearchRect(Rect2 _area)
        {
            area = _area;
        }

        public override bool Match(PermanentObject _targetObj)
        {
            return area.Contains(_targetObj.WorldPosition);
        }

        public override bool Equals(object obj)
        {
            PermanentObjSearchRect other = obj as PermanentObjSearchRect;
            if (other == null)
                return false;

            return this.area.Equals(other.area);
        }

        public override int GetHashCode()
        {
            return area.GetHashCode();
        }
    }

    /// <summary>
    /// Matches permanent objects inside a fixed AARect2 area. The area hint is derived from the
    /// diagonal the same way as for PermanentObjSearchRect.
    /// </summary>
    [LuaClass(Name = "PermanentObjSearchAARect")]
    public class PermanentObjSearchAARect : PermanentObjectSearcher
    {
        private AARect2 area;
        public override float SearchRange => area.Diagonal / 2;
        public override Vec2 SearchCenter => area.Center;

        public PermanentObjSearchAARect(AARect2 _area)
        {
            area = _area;
        }

        public override bool Match(PermanentObject _targetObj)
        {
            return area.Contains(_targetObj.WorldPosition);
        }

        public override bool Equals(object obj)
        {
            PermanentObjSearchAARect other = obj as PermanentObjSearchAARect;
            if (other == null)
                return false;

            return this.area.Equals(other.area);
        }

        public override int GetHashCode()
        {
            return area.GetHashCode();
        }
    }

    /// <summary>
    /// Combines permanent-object searchers with AND: every child must match.
    /// </summary>
    [LuaClass(Name = "PermanentObjSearchMulti")]
    public class PermanentObjMultiSearcher : PermanentObjectSearcher
    {
        int hashCode;
        private IEnumerable<PermanentObjectSearcher> searchers;
        /// <summary>
        /// The tightest child range is used as the area hint, as in MultiSearcher.
        /// </summary>
        public override float SearchRange => smallestRangeSearcher.SearchRange;
        public override Vec2 SearchCenter => smallestRangeSearcher.SearchCenter;
        public IEnumerable<PermanentObjectSearcher> Searchers
        {
            get
            {
                return searchers;
            }
            set
            {
                searchers = value;
                hashCode = 0;
            }
        }

        /// <summary>
        /// Copies the Lua table's values into a list, throwing with the 1-based position of any
        /// entry that is not a PermanentObjectSearcher, then disposes the table.
        /// </summary>
        public PermanentObjMultiSearcher(LuaTable _searchers)
        {
            List<PermanentObjectSearcher> searchers = new List<PermanentObjectSearcher>();
            int counter = 0;
            foreach (object o in _searchers.Values)
            {
                ++counter;
                PermanentObjectSearcher filter = o as PermanentObjectSearcher;
                if (filter == null)
                    throw new ArgumentException("SearchMulti(): Invalid parameter " + counter + ": " + o);
                searchers.Add(filter);
            }
            Searchers = searchers;
            _searchers.Dispose();
        }

        /// <summary>
        /// Stops at the first child that fails to initialise; later children are not prepared.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            foreach (PermanentObjectSearcher filter in Searchers)
            {
                if (!filter.NewSearch(_sourceObj))
                    return false;
            }
            return true;
        }

        public override bool Match(PermanentObject _targetObj)
        {
            foreach (PermanentObjectSearcher filter in Searchers)
            {
                if (!filter.Match(_targetObj))
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            PermanentObjMultiSearcher other = obj as PermanentObjMultiSearcher;
            if (other == null) return false;
            return Searchers.SequenceEqual(other.Searchers);
        }

        /// <summary>
        /// The same lazy XOR caching as MultiSearcher: 0 means not yet computed, and the Searchers
        /// setter resets it.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode == 0)
            {
                foreach (PermanentObjectSearcher searcher in Searchers)
                {
                    hashCode ^= searcher.GetHashCode();
                }
            }
            return hashCode;
        }

        /// <summary>
        /// Needs at least one searcher for First(); ties keep the earlier one.
        /// </summary>
        private PermanentObjectSearcher smallestRangeSearcher
        {
            get
            {
                PermanentObjectSearcher smallestRangeSearcher = searchers.First();
                foreach (var whichSearcher in searchers.Skip(1))
                {
                    if (whichSearcher.SearchRange < smallestRangeSearcher.SearchRange)
                    {
                        smallestRangeSearcher = whichSearcher;
                    }
                }
                return smallestRangeSearcher;
            }
        }
    }
}
