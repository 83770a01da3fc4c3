/*
 * Base for search filters: each subclass supplies Match and may narrow the search through the
 * virtual center, range, container and target properties. By default there is no distance limit
 * around the origin and no container or target. ResultList holds the handles collected for each
 * searcher.
 */
using CoreUtil;
using CoreUtil.ShardEngineMath;
using System.Collections.Generic;

namespace Gameplay.ObjectDatabaseSearch
{
    public abstract class ObjectSearcher
    {
        public List<ThreadSafeObjectHandle> ResultList = new List<ThreadSafeObjectHandle>();

        public abstract bool Match(ThreadSafeObjectHandle _targetObj);

        public virtual bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            return true;
        }

        public virtual float SearchRange
        {
            get
            {
                // float.MaxValue stands for an unbounded search range.
                return float.MaxValue;
            }
        }

        public virtual Vec2 SearchCenter
        {
            get
            {
                return Vec2.Zero;
            }
        }

        public virtual ThreadSafeObjectHandle SearchContainer
        {
            get
            {
                return null;
            }
        }

        public virtual ThreadSafeObjectHandle SearchTarget
        {
            get
            {
                return null;
            }
        }
    }
}
