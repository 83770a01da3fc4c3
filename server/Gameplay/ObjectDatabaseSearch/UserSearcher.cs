/*
 * Matches objects by whether a user is attached to them, or, with exclude set, by whether none is.
 * Instance returns a cached searcher for each thread in including mode, so an excluding searcher
 * has to be built with the constructor.
 */
namespace Gameplay.ObjectDatabaseSearch
{
    using CoreUtil;
    using CoreUtil.ShardEngineMath;
    using System;
    using CoreUtil.LuaCustomAttributes;

    [LuaClass(Name="SearchUser")]
    public class UserSearcher : ObjectSearcher
    {
        private bool exclude;
        [ThreadStatic]
        private static UserSearcher TheInstance;

        public UserSearcher(bool _excludeUsers = false)
        {
            this.exclude = _excludeUsers;
        }

        /// <summary>
        /// Equality takes exclude into account, so including and excluding searchers differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is UserSearcher) && ((UserSearcher)obj).exclude == this.exclude;
        }

        public override int GetHashCode()
        {
            // Both modes share one hash code, which stays consistent with Equals because equal
            // searchers always hash alike.
            return this.GetType().GetHashCode();
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            bool flag = _targetObj.GetAttachedUser() != null;
            // Same as exclude != flag: exclude false keeps objects with a user attached, and
            // exclude true keeps those without one.
            return ((this.exclude && !flag) || (!this.exclude && flag));
        }

        public static UserSearcher Instance
        {
            get
            {
                if (TheInstance == null)
                {
                    TheInstance = new UserSearcher(false);
                }
                return TheInstance;
            }
        }
    }
}
