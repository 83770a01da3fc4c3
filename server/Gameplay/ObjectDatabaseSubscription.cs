/*
 * Keeps the set of objects an owner can "see" by re-running an object database search at intervals
 * and comparing it with the previous result. The constructor fixes the searcher and a jittered
 * interval, and callers then pass the current time to Update, which does nothing until that
 * interval has passed. On each refresh, objects no longer found are removed first and reported to
 * the leave callback, then new ones are added and reported to the enter callback, so KnownObjects
 * matches the latest search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gameplay.ObjectDatabaseSearch;
using ShardsInternalMessages;

namespace Gameplay
{
    //an object db subscription is established by an object, to "see" all other objects that match a certain set of filter criteria, such as "met with all attributes x blah who is on faction y"
    public class ObjectDatabaseSubscription
    {
        private ObjectSearcher searcher;
        public System.Collections.Generic.HashSet<ThreadSafeObjectHandle> KnownObjects = new HashSet<ThreadSafeObjectHandle>();
        private ThreadSafeObjectHandle sourceObj;
        private uint updateFreqMS;
        private ulong nextUpdateMS;

        private System.Action<ThreadSafeObjectHandle> enterViewCallback;
        /// <summary>
        /// Setter only; while null, no enter notifications are raised.
        /// </summary>
        public System.Action<ThreadSafeObjectHandle> EnterViewCallback { set { enterViewCallback = value; } }
        private System.Action<ThreadSafeObjectHandle> leaveViewCallback;
        public System.Action<ThreadSafeObjectHandle> LeaveViewCallback { set { leaveViewCallback = value; } }

        public ObjectSearcher Searcher
        {
            get
            {
                return searcher;
            }
        }

        public ObjectDatabaseSubscription(ObjectSearcher _searcher, ThreadSafeObjectHandle _sourceObj, uint _updateFreqMS)
        {
            searcher = _searcher;
            sourceObj = _sourceObj;
            // Adds between -25 and just under +25 ms, so 1000 gives 975 to 1024, spreading out
            // subscriptions created together.
            updateFreqMS = _updateFreqMS + (uint)(CoreUtil.ShardEngineMath.ShardRand.NextDouble()*50.0 - 25.0);
        }

        /// <summary>
        /// Returns true if any object left view or the search found at least one object, and false
        /// when not yet due.
        /// </summary>
        public bool Update(ulong curTimeMS)
        {
            bool ret = false;
            // nextUpdateMS starts at zero, so the first call always searches.
            if (curTimeMS >= nextUpdateMS)
            {
                var curObjs = ObjectDatabase.Instance.Search(searcher, sourceObj);
                // Iterates over a copy because removing from the set while enumerating it would
                // throw.
                var remList = KnownObjects.ToArray();
                foreach(var remObj in remList)
                {
                    if (curObjs.Contains(remObj) == false)
                    {
                        ret = true;
                        KnownObjects.Remove(remObj);
                        if (leaveViewCallback != null)
                            leaveViewCallback(remObj);
                    }
                }
                var curEnumerator = curObjs.ToArray();
                foreach(var curObj in curEnumerator)
                {
                    ret = true;
                    if (KnownObjects.Contains(curObj) == false)
                    {
                        KnownObjects.Add(curObj);
                        if (enterViewCallback != null)
                            enterViewCallback(curObj);
                    }
                }
                // Adds a further 0 to under 10 ms on every refresh.
                nextUpdateMS = curTimeMS + (ulong)updateFreqMS + (ulong)(CoreUtil.ShardEngineMath.ShardRand.NextDouble()*10.0); //make query timing a little uneven
            }
            return ret;
        }
    }
}
