/*
 * Two Lua-exposed searchers pick permanent objects by data fetched from ObjectProvider rather than
 * by position. Both report a float.MaxValue range around Vec2.Zero, accept every new search, and
 * decide each object in Match. One matches when any bounds exist for the object's client id and
 * asset bundle. The other matches when any tag name equals the constructor's tag, and it caches
 * that answer per client id and bundle pair.
 */
using System.Linq;
using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;
using System.Collections.Generic;
using ObjectDatabase;
using ShardXML;
using Logging;
using ShardsXML.TagDefinitions;

namespace Gameplay.ObjectDatabaseSearch
{
    [LuaClass(Name = "PermanentObjSearchHasObjectBounds")]
    public class PermanentObjSearchHasObjectBounds : PermanentObjectSearcher
    {
        public override float SearchRange
        {
            get { return float.MaxValue; }
        }

        public override Vec2 SearchCenter
        {
            get { return Vec2.Zero; }
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            return true;
        }

        public override bool Match(PermanentObject _targetObj)
        {
            return ObjectProvider.GetObjectBoundsForClientId(_targetObj.ClientId, _targetObj.CustomAssetBundle).Any();
        }

        public override bool Equals(object obj)
        {
            // The class has no fields, so any two instances count as equal.
            if (!(obj is PermanentObjSearchHasObjectBounds))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [LuaClass(Name = "PermanentObjSearchHasObjectTag")]
    public class PermanentObjHasObjectTag : PermanentObjectSearcher
    {
        readonly string tag;
        public override float SearchRange
        {
            get { return float.MaxValue; }
        }

        public override Vec2 SearchCenter
        {
            get { return Vec2.Zero; }
        }

        /// <summary>
        /// Keyed by client id plus bundle name, because the same id can resolve to different tags
        /// in another bundle.
        /// </summary>
        readonly Dictionary<KeyValuePair<uint, string>, bool> cachedValues = new Dictionary<KeyValuePair<uint, string>, bool>();

        public PermanentObjHasObjectTag(string _tag)
        {
            this.tag = _tag;
        }

        /// <summary>
        /// Returns true without clearing cachedValues, so cached answers persist across searches
        /// for this instance's lifetime.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            return true;
        }

        public override bool Match(PermanentObject _targetObj)
        {
            bool state;
            KeyValuePair<uint, string> key = new KeyValuePair<uint, string>(_targetObj.ClientId,_targetObj.CustomAssetBundle);
            // For example, a second object with id 7 and the same bundle reuses the first lookup's
            // result without querying the tags again.
            if (!cachedValues.TryGetValue(key, out state))
            {
                state =ObjectProvider.GetObjectTagsForClientId(_targetObj.ClientId, _targetObj.CustomAssetBundle).Any(item => item.Name == tag);
                cachedValues[key] = state;
            }

            return state;
        }

        public override bool Equals(object obj)
        {
            // Equality compares only the tag string, not the cache contents.
            return obj is PermanentObjHasObjectTag other && other.tag == tag;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
