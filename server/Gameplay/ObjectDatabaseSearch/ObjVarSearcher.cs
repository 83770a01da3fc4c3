/*
 * Filters world objects for the object database search by one attribute of each candidate: a
 * substring of its name, an exact template id, an object variable's value or presence, a shared
 * object property, or the verdict of a Lua function. Every searcher except the Lua one takes an
 * optional maximum range. For a ranged search, NewSearch records the requester's position
 * flattened to 2D, so it must run before Match. Match applies the attribute test first and the
 * squared distance test second, against that stored center. Equals, and GetHashCode where it is
 * overridden, compare only the attribute criterion and never the range.
 */
using NLua;
using CoreUtil.ShardEngineMath;
using CoreUtil.LuaCustomAttributes;

namespace Gameplay.ObjectDatabaseSearch
{
    /// <summary>
    /// Returns objects whose name contains the given text
    /// </summary>
    [LuaClass(Name = "SearchName")]
    public class NameSearcher : ObjectSearcher
    {
        public string Name;
        /// <summary>
        /// CheckRange is a public field, so it can be switched on after construction without a
        /// range. In that case maxRange stays at float.MaxValue, whose square overflows to positive
        /// infinity, so every target with a position passes the distance test.
        /// </summary>
        public bool CheckRange = false; //check a given name, regardless of range
        Vec2 searchPos;
        /// <summary>
        /// This stays at float.MaxValue unless the constructor receives a range other than -1.
        /// SearchRange reports it only once CheckRange is true; until then an unranged search
        /// covers the whole world.
        /// </summary>
        float maxRange = float.MaxValue;

        public override float SearchRange
        {
            get
            {
                if (CheckRange == false)
                    return float.MaxValue; //entire range

                return maxRange;
            }
        }

        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        /// <summary>
        /// -1 means no range: NameSearcher("Wolf") leaves CheckRange false, while
        /// NameSearcher("Wolf", 20) sets maxRange to 20 and turns on the distance test. Any other
        /// value counts as a range. A range of 0 matches only targets exactly at the center, and a
        /// negative range such as -5 squares to 25 in Match, so it acts like 5.
        /// </summary>
        public NameSearcher(string _name, float _maxRange = -1) : base()
        {
            Name = _name;

            if (_maxRange != -1)
            {
                maxRange = _maxRange;
                CheckRange = true;
            }
        }

        /// <summary>
        /// Only a ranged search needs the requester: its world position, with height dropped,
        /// becomes the center for every later Match. An unranged search ignores the requester,
        /// always succeeds and leaves searchPos untouched.
        /// </summary>
        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
                if (worldPos == null)
                    return false;

                searchPos = new Vec2(worldPos.Value);
            }

            return true;
        }

        /// <summary>
        /// The name is read inside a read-only access to the target's base component. If that
        /// callback does not run, nameMatch keeps its false value and the target is rejected.
        /// string.Contains is an ordinal, case-sensitive substring test, so "Wolf" matches "Grey
        /// Wolf" but not "grey wolf". A target with a null name never matches.
        /// </summary>
        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            bool nameMatch = false;
            _targetObj.ExecuteReadOnly<BaseComponentModel>(item => {
                nameMatch = (item.Name != null && item.Name.Contains(Name));
            });
            if (!nameMatch)
                return false;

            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
                if (worldPos == null)
                    return false;

                Vec2 targetPos = new Vec2(worldPos.Value);
                // Squared distances avoid a square root. With maxRange 20 the limit is 400, so a
                // target 12 across and 16 over (144 + 256 = 400) still matches because the test is
                // inclusive. Height is dropped, so vertical separation never counts.
                return searchPos.DistanceSquared(targetPos) <= maxRange * maxRange;
            }

            return true;
        }

        /// <summary>
        /// Equality covers the name only, so two searchers for the same name with different ranges
        /// compare equal and share a hash code.
        /// </summary>
        public override bool Equals(object obj)
        {
            NameSearcher that = obj as NameSearcher;
            if (that == null) return false;
            return that.Name == this.Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

    }

    /// <summary>
    /// This has the same shape as NameSearcher, but the target's template id must equal TemplateId
    /// exactly rather than contain it.
    /// </summary>
    [LuaClass(Name = "SearchTemplate")]
    public class TemplateSearcher : ObjectSearcher
    {
        public string TemplateId;
        public bool CheckRange = false; //check a given template, regardless of range
        Vec2 searchPos;
        float maxRange = float.MaxValue;

        public override float SearchRange
        {
            get
            {
                if (CheckRange == false)
                    return float.MaxValue; //entire range

                return maxRange;
            }
        }

        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        public TemplateSearcher(string _templateId, float _maxRange = -1)
            : base()
        {
            TemplateId = _templateId;

            if (_maxRange != -1)
            {
                maxRange = _maxRange;
                CheckRange = true;
            }
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
                if (worldPos == null)
                    return false;

                searchPos = new Vec2(worldPos.Value);
            }

            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            bool templateMatch = false;
            _targetObj.ExecuteReadOnly<BaseComponentModel>(item => {
                // String == is an ordinal comparison, so case must match. A null TemplateId
                // matches only targets whose template id is also null.
                templateMatch = item.TemplateId == TemplateId; 
            });
            if (!templateMatch)
                return false;

            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
                if (worldPos == null)
                    return false;
                Vec2 targetPos = new Vec2(worldPos.Value);
                return searchPos.DistanceSquared(targetPos) <= maxRange * maxRange;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            TemplateSearcher that = obj as TemplateSearcher;
            if (that == null) return false;
            // As with names, the range takes no part in equality.
            return TemplateId == that.TemplateId;
        }

        public override int GetHashCode()
        {
            return TemplateId.GetHashCode();
        }
    }
    /// <summary>
    /// Returns objects with a given objvar and value
    /// </summary>
    [LuaClass(Name = "SearchObjVar")]
    public class ObjVarSearcher : ObjectSearcher
    {
        public string ObjVar;
        public object ObjVarValue;
        public bool CheckRange = false; //check a given objvar, regardless of range
        Vec2 searchPos;
        float maxRange = float.MaxValue;

        public override float SearchRange
        {
            get
            {
                if (CheckRange == false)
                    return float.MaxValue; //entire range

                return maxRange;
            }
        }

        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        public ObjVarSearcher(string _objVar, object _objVarValue, float _maxRange = -1)
            : base()
        {
            ObjVar = _objVar;
            ObjVarValue = _objVarValue;

            if (_maxRange != -1)
            {
                maxRange = _maxRange;
                CheckRange = true;
            }
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
                if (worldPos == null)
                    return false;

                searchPos = new Vec2(worldPos.Value);
            }

            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            object objVarValue = null;
            // objVarValue stays null both when the variable is missing and when its stored untyped
            // value is null, so the checks below cannot tell those cases apart. If the read of the
            // variable component reports false, the target is rejected.
            var readObjVarValue = _targetObj.ExecuteReadOnly<ObjectVariableComponentModel>(item => {
                Gameplay.PublicLua.LuaTableItem foundItem;
                if ( item.ObjectVariables.TryGetValue( ObjVar, out foundItem ) )
                {
                    objVarValue = foundItem.UntypedValue;
                }
            });
            if (!readObjVarValue)
                return false;

            // A null ObjVarValue means the target must not hold a non-null value.
            // SearchObjVar("Owner", null) matches targets that lack Owner and rejects one whose
            // Owner is set.
            if (ObjVarValue == null && objVarValue != null)
                return false;

            // Equals on boxed values is type-sensitive: a searched boxed int 5 does not equal a
            // stored boxed double 5.0. The value must therefore have the same runtime type that
            // the variable holds.
            if (ObjVarValue != null && !ObjVarValue.Equals(objVarValue))
                return false;

            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
                if (worldPos == null)
                    return false;
                Vec2 targetPos = new Vec2(worldPos.Value);
                return searchPos.DistanceSquared(targetPos) <= maxRange * maxRange;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            ObjVarSearcher that = obj as ObjVarSearcher;
            if (that == null) return false;
            // object.Equals tolerates null on either side, so two searchers with the same variable
            // name and null values compare equal.
            return ObjVar == that.ObjVar && object.Equals(ObjVarValue, that.ObjVarValue);
        }

        /// <summary>
        /// The value's hash is mixed in with XOR only when a value exists. This matches Equals,
        /// which compares the name and the value together.
        /// </summary>
        public override int GetHashCode()
        {
            if (ObjVarValue != null)
            {
                return ObjVar.GetHashCode() ^ ObjVarValue.GetHashCode();
            }
            else
            {
                return ObjVar.GetHashCode();
            }
        }

    }

    /// <summary>
    /// The whole test is handed to a Lua function. There is no range and no requester state:
    /// NewSearch accepts any source and records nothing.
    /// </summary>
    [LuaClass(Name = "SearchLuaFunction")]
    /// <summary>
    /// Returns objects with a given lua callback
    /// </summary>
    public class LuaCallbackSearcher : ObjectSearcher
    {
        public LuaFunction function;

        public LuaCallbackSearcher(LuaFunction _function)
            : base()
        {
            function = _function;
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // The target is wrapped in a Lua-side object by its object id. A target whose wrapper
            // reports invalid is rejected before any Lua code runs.
            LuaGameObj luaTarget = new LuaGameObj(_targetObj.ObjectId);
            object[] args = new object[] {luaTarget};
            if (!luaTarget.IsValid())
                return false;

            // The call runs on whichever Lua VM is active at match time, with the wrapped target
            // as the only argument.
            object[] result = LuaVM.ActiveVM.LuaCallFunc(function,args);

            if (result == null)
                return false;

            // Only a first return value that is a real boolean true counts. A Lua function that
            // returns 1, a string or nothing yields no match.
            return result.Length > 0 && result[0] is bool && (bool)result[0] == true;
        }

        public override bool Equals(object obj)
        {
            LuaCallbackSearcher that = obj as LuaCallbackSearcher;
            if (that == null) return false;
            // Two searchers without a function are equal; otherwise equality rests on the function
            // object's own Equals.
            if (this.function == null && that.function == null)
                return true;

            if (this.function != null && this.function.Equals(that.function))
                return true;

            return false;
        }
    }

    /// <summary>
    /// Returns objects that have a given objvar
    /// </summary>
    [LuaClass(Name = "SearchHasObjVar")]
    public class HasObjVarSearcher : ObjectSearcher
    {
        public string ObjVar;
        public bool CheckRange = false; //check a given objvar, regardless of range
        Vec2 searchPos;
        float maxRange = float.MaxValue;

        public override float SearchRange
        {
            get
            {
                if (CheckRange == false)
                    return float.MaxValue; //entire range

                return maxRange;
            }
        }

        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        public HasObjVarSearcher(string _objVar, float _maxRange = -1)
            : base()
        {
            ObjVar = _objVar;

            if (_maxRange != -1)
            {
                maxRange = _maxRange;
                CheckRange = true;
            }
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
                if (worldPos == null)
                    return false;

                searchPos = new Vec2(worldPos.Value);
            }

            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            bool hasObjVar = false;
            var readObjVar = _targetObj.ExecuteReadOnly<ObjectVariableComponentModel>(item => {
                // ContainsKey tests presence only, so a variable stored with any value, including
                // null, passes. ObjVarSearcher with a null value behaves differently: it rejects a
                // present non-null variable.
                if ( item.ObjectVariables.ContainsKey( ObjVar ) )
                {
                    hasObjVar = true;
                }
            });
            // A failed component read is treated the same as not having the variable.
            if (!readObjVar)
                return false;

            if (!hasObjVar)
                return false;

            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
                if (worldPos == null)
                    return false;
                Vec2 targetPos = new Vec2(worldPos.Value);
                return searchPos.DistanceSquared(targetPos) <= maxRange * maxRange;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            HasObjVarSearcher that = obj as HasObjVarSearcher;
            if (that == null) return false;
            // Equality uses the variable name only and ignores the range.
            return ObjVar == that.ObjVar;
        }
    }

    /// <summary>
    /// Returns objects with a given shared object property and/or value
    /// </summary>
    [LuaClass(Name = "SearchSharedObjectProperty")]
    public class SharedObjectPropertySearcher : ObjectSearcher
    {
        public string ObjPropName;
        public object ObjPropValue;
        public bool CheckRange = false; //check a given property, regardless of range
        Vec2 searchPos;
        float maxRange = float.MaxValue;

        public override float SearchRange
        {
            get
            {
                if (CheckRange == false)
                    return float.MaxValue; //entire range

                return maxRange;
            }
        }

        public override Vec2 SearchCenter
        {
            get
            {
                return searchPos;
            }
        }

        public SharedObjectPropertySearcher(string _objPropName, object _objPropValue, float _maxRange = -1)
            : base()
        {
            ObjPropName = _objPropName;
            ObjPropValue = _objPropValue;

            if (_maxRange != -1)
            {
                maxRange = _maxRange;
                CheckRange = true;
            }
        }

        public override bool NewSearch(ThreadSafeObjectHandle _sourceObj)
        {
            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_sourceObj);
                if (worldPos == null)
                    return false;

                searchPos = new Vec2(worldPos.Value);
            }

            return true;
        }

        public override bool Match(ThreadSafeObjectHandle _targetObj)
        {
            // TryGetValue leaves propValue null when the property is missing, so null here means
            // absent. Unlike ObjVarSearcher, a null ObjPropValue means any value:
            // SearchSharedObjectProperty("IsDead", null) matches every target that has the
            // property, whatever it holds.
            Gameplay.PublicLua.LuaTableItem propValue = null;
            if (!_targetObj.ExecuteReadOnly<SharedObjectPropertiesModel>(item => {
                     item.ObjectProperties.TryGetValue( ObjPropName, out propValue ); 
                } ))
                return false;

            if (propValue == null)
                return false;

            // When a value is given, it is compared with the stored untyped value through the
            // given value's Equals, with the same type sensitivity as ObjVarSearcher.
            if (ObjPropValue != null && !ObjPropValue.Equals( propValue.UntypedValue ))
                return false;

            if (CheckRange == true)
            {
                Vec3? worldPos = ObjectHelpers.GetWorldPosition(_targetObj);
                if (worldPos == null)
                    return false;
                Vec2 targetPos = new Vec2(worldPos.Value);
                return searchPos.DistanceSquared(targetPos) <= maxRange * maxRange;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            SharedObjectPropertySearcher that = obj as SharedObjectPropertySearcher;
            if (that == null) return false;
            return ObjPropName == that.ObjPropName && object.Equals(ObjPropValue, that.ObjPropValue);
        }

        /// <summary>
        /// The hash mirrors Equals by mixing in the value only when one is set, so equal searchers
        /// always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            if (ObjPropValue != null)
            {
                return ObjPropName.GetHashCode() ^ ObjPropValue.GetHashCode();
            }
            else
            {
                return ObjPropName.GetHashCode();
            }
        }
    }
}
