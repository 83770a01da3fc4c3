using CoreUtil.LuaCustomAttributes;
using CoreUtil.ShardEngineMath;

namespace Gameplay.ObjectDatabaseSearch
{
    /// <summary>
    /// Searchs for all mobiles in the given range of the requester
    /// </summary>
    [LuaClass(Name = "SearchMobileInRange")]
    public class MobileInRangeSearcher : ObjectSearcher
    {
        /// <summary>
        /// The range test compares squared distances, so a negative value acts like its absolute
        /// value; for example, -10 and 10 both accept targets up to 10 units away.
        /// </summary>
        float distance;
        Vec2 searchPos;
        bool includeCloaked;
        bool includeDead;
        bool checkLOS;
        /// <summary>
        /// Passed straight to the line of sight check as its height; the constructor narrows the
        /// double argument to float.
        /// </summary>
        float losHeight;
        /// <summary>
        /// When true, Match skips the line of sight test even if checkLOS is set, so whoever runs
        /// the search must apply it afterwards.
        /// </summary>
        bool delayCheckLOS;

        Vec3 srcWorldPosition;

        ThreadSafeObjectHandle sourceObj;

        /// <summary>
        /// The max search range of the searcher
        /// </summary>
        public override float SearchRange
        {
            get
            {
                return distance;
            }
        }

        /// <summary>
        /// Gets the center of the search point of the search
        /// </summary>
        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        /// <summary>
        /// Initializes a new instance of the MobileInRangeSearcher class.
        /// </summary>
        /// <param name="_distance">The maximum distance to search for mobiles.</param>
        /// <param name="_includeCloaked">Whether to include cloaked mobiles in the search.</param>
        /// <param name="_includeDead">Whether to include dead mobiles in the search.</param>
        /// <param name="_checkLOS">Whether to check line of sight between the requester and the target.</param>
        /// <param name="_losHeight">The height to use for line of sight checks.</param>
        /// <param name="_delayCheckLOS">Whether to delay the line of sight check until the whole search is complete.</param>
        public MobileInRangeSearcher(float _distance, bool _includeCloaked = false, bool _includeDead = false, bool _checkLOS = false, double _losHeight = 0, bool _delayCheckLOS = false)
        {
            distance = _distance;
            includeCloaked = _includeCloaked;
            includeDead = _includeDead;
            checkLOS = _checkLOS;
            losHeight = (float)_losHeight;
            delayCheckLOS = _delayCheckLOS;
        }

        /// <summary>
        /// Initializes the search for a new requester
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (_sourceObj == null)
                return false;

            // The position is read once and the result is reused, because the object can be
            // destroyed between a check and a second read.
            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
            if (worldPos == null)
                return false;

            //emphasize the use of the return value here, it is quite possible for an object to be destroyed between the time of the null check and the time of the call
            srcWorldPosition = worldPos.Value;

            // Only X and Y are kept for the search center, while srcWorldPosition keeps the height
            // for the line of sight check.
            searchPos = new Vec2(worldPos.Value);
            sourceObj = _sourceObj;

            return true;
        }

        /// <summary>
        /// Checks whether the target is a valid result of the search
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // The cheapest rejections come first; the line of sight test runs last because it
            // touches collision.
            bool isMobile = ObjectHelpers.IsMobile(_targetObj);
            if (!isMobile)
                return false;

            if (!includeDead)
            {
                bool isDead = ObjectHelpers.GetSharedObjectProperty<bool>(_targetObj, "IsDead");
                if (isDead)
                    return false;
            }

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
            if (worldPos == null)
                return false;

            // The distance is measured flat, so a mobile directly above or below the source at any
            // height counts as in range. For example, with distance 5, a target at (3,4) gives 25
            // <= 25 and is kept.
            if (searchPos.DistanceSquared(new Vec2(worldPos.Value)) > (distance * distance))
                return false;

            if (!includeCloaked)
            {
                if (ObjectHelpers.CanBeSeen(_targetObj, sourceObj) == false)
                    return false;
            }

            // This check is skipped entirely when delayCheckLOS is set, so the result may include
            // targets that are out of sight.
            if (checkLOS && !delayCheckLOS)
            {
                if (!GameplayCollision.HasLineOfSight(srcWorldPosition, worldPos.Value, losHeight))
                    return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Searchs for all mobiles of another team type in the given range of the requester
    /// </summary>
    [LuaClass(Name = "SearchOtherMobileTeamTypeInRange")]
    public class OtherMobileTeamTypeInRangeSearcher : ObjectSearcher
    {
        /// <summary>
        /// Set by NewSearch from the source object's MobileTeamType objvar; it stays null until a
        /// successful NewSearch.
        /// </summary>
        object teamType;
        float distance;
        Vec2 searchPos;
        bool includeCloaked;

        Vec3 srcWorldPosition;

        ThreadSafeObjectHandle sourceObj;

        /// <summary>
        /// The max search range of the searcher
        /// </summary>
        public override float SearchRange
        {
            get
            {
                return distance;
            }
        }

        /// <summary>
        /// Gets the center of the search point of the search
        /// </summary>
        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        /// <summary>
        /// Initializes a new instance of the OtherMobileTeamTypeInRangeSearcher class.
        /// </summary>
        /// <param name="_distance">The maximum distance to search for mobiles.</param>
        /// <param name="_includeCloaked">Whether to include cloaked mobiles in the search.</param>
        public OtherMobileTeamTypeInRangeSearcher(float _distance, bool _includeCloaked = false)
        {
            distance = _distance;
            includeCloaked = _includeCloaked;
        }

        /// <summary>
        /// Initializes the search for a new requester
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (_sourceObj == null)
                return false;

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
            if (worldPos == null)
                return false;


            // The search fails if the variable component cannot be read or the source has no team
            // type, so a searcher with no team never matches anything.
            teamType = null;
            bool readFaction = _sourceObj.ExecuteReadOnly<ObjectVariableComponentModel>(item => {
                Gameplay.PublicLua.LuaTableItem found;
                if (item.ObjectVariables.TryGetValue("MobileTeamType", out found))
                {
                    teamType = found.UntypedValue;
                }
            });
            if (!readFaction)
                return false;

            if (teamType == null)
                return false;

            //emphasize the use of the return value here, it is quite possible for an object to be destroyed between the time of the null check and the time of the call
            srcWorldPosition = worldPos.Value;
            searchPos = new Vec2(worldPos.Value);
            sourceObj = _sourceObj;

            return true;
        }

        /// <summary>
        /// Checks whether the target is a valid result of the search
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // Dead objects are always rejected here; this searcher has no option to include them.
            bool isDead = ObjectHelpers.GetSharedObjectProperty<bool>(_targetObj, "IsDead");
            if (isDead)
                return false;


            Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
            if (worldPos == null)
                return false;

            if (searchPos.DistanceSquared(new Vec2(worldPos.Value)) > (distance * distance))
                return false;

            object objVarValue = null;
            // This searcher has no IsMobile test; any object whose MobileTeamType is set and
            // differs from the source's team type can match.
            bool readFaction = _targetObj.ExecuteReadOnly<ObjectVariableComponentModel>(item => {
                Gameplay.PublicLua.LuaTableItem found;
                if (item.ObjectVariables.TryGetValue("MobileTeamType", out found))
                {
                    objVarValue = found.UntypedValue;
                }
            });
            if (!readFaction)
                return false;

            // Targets with no team type are skipped, and so are targets on the same team. Equals
            // compares boxed values, so values of different types, such as 1 and 1.0, count as
            // different teams.
            if ((objVarValue == null) || (objVarValue.Equals(teamType) == true))
                return false;

            if (!includeCloaked)
            {
                if (ObjectHelpers.CanBeSeen(_targetObj, sourceObj) == false)
                    return false;
            }

            return true;
        }
    }
}
