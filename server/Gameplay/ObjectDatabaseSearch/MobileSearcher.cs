/*
 * Matches any object that carries a MobilePositionComponentModel. It has no fields of its own, so
 * every instance compares equal to every other and all share one hash code taken from the type.
 */
using CoreUtil;
using CoreUtil.ShardEngineMath;
using System;
using CoreUtil.LuaCustomAttributes;

namespace Gameplay.ObjectDatabaseSearch
{
    [LuaClass(Name="SearchMobile")]
    public class MobileSearcher : ObjectSearcher
    {
        /// <summary>
        /// ThreadStatic gives each thread its own lazily created copy, so Instance never hands one
        /// searcher, and its ResultList, to two threads.
        /// </summary>
        [ThreadStatic]
        private static MobileSearcher TheInstance;

        public override bool Equals(object obj)
        {
            return (obj is MobileSearcher);
        }

        public override int GetHashCode()
        {
            return this.GetType().GetHashCode();
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            return _targetObj.HasComponentModelType(typeof(MobilePositionComponentModel));
        }

        public static MobileSearcher Instance
        {
            get
            {
                if (TheInstance == null)
                {
                    TheInstance = new MobileSearcher();
                }
                return TheInstance;
            }
        }
    }
}
