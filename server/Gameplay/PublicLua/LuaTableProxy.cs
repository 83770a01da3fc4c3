/*
 * Converts values between NLua tables and a protobuf-serializable form. LuaTableItem is an
 * abstract wrapper whose generic subclass holds one typed value. CreateDynamic picks that subclass
 * from a value's runtime type, and the ProtoInclude tags let protobuf-net round-trip the listed
 * subclasses. LuaTableProxy stores a table as a dictionary from item keys to item values. It is
 * built recursively from a LuaTable and turned back into one through a LuaVM with ToLuaTable. The
 * extension methods build proxies from sequences and dictionaries, and check whether a value can
 * be serialized or whether a LuaTable is a plain array.
 */
using CoreUtil.ShardEngineMath;
using NLua;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Gameplay.PublicLua
{
    public static class LuaTableProxyExtensionMethods
    {
        //assumes a 1 based array, with no nil entries
        public static LuaTableProxy ToLuaArray<T>(this IEnumerable<T> _input)
        {
            // Keys are double items counting from 1, so a three-element sequence gets keys 1.0,
            // 2.0 and 3.0, matching Lua array indexing. Any unsupported element type makes
            // CreateDynamic throw.
            double count = 1;
            LuaTableProxy output = new LuaTableProxy();
            foreach (T i in _input)
                output.TableData[LuaTableItem.Create(count++)] = LuaTableItem.CreateDynamic(i);

            return output;
        }

        /// <summary>
        /// Keys and values both go through CreateDynamic. An int key therefore stays an int item
        /// and is not equal to a double key holding the same number.
        /// </summary>
        public static LuaTableProxy ToLuaTable<T, K>(this Dictionary<T, K> _input)
        {
            LuaTableProxy output = new LuaTableProxy();
            foreach (var o in _input)
                output.TableData[LuaTableItem.CreateDynamic(o.Key)] = LuaTableItem.CreateDynamic(o.Value);

            return output;
        }

        public static bool IsLuaSerializableType(this object _item)
        {
            //Serializable types are int, double, string, bool, Vec3, Rect3, Rect2, AARect2, LuaGameObj, LuaPermanentObj, DateTime, TimeSpan, and LuaTableProxy holding such values

            Type type = _item.GetType();

            // A proxy counts as serializable when every value is; its keys are not checked.
            if (type == typeof(LuaTableProxy))
            {
                foreach (var kvp in ((LuaTableProxy)_item).TableData)
                {
                    if (IsLuaSerializableType(kvp.Value) == false)
                        return false;
                }
                return true;
            }
            else if (type.IsSubclassOf(typeof(LuaTableItem)))
            {
                object untypedValue = ((LuaTableItem)_item).UntypedValue;
                return untypedValue == null || IsLuaSerializableType(untypedValue);
            }
            else if (type == typeof(int) ||
                    type == typeof(double) ||
                    type == typeof(string) ||
                    type == typeof(bool) ||
                    type == typeof(Vec3) ||
                    type == typeof(Rect3) ||
                    type == typeof(Rect2) ||
                    type == typeof(AARect2) ||
                    type == typeof(LuaGameObj) || 
                    type == typeof(LuaPermanentObj) ||
                    type == typeof(DateTime) ||
                    type == typeof(TimeSpan)
                )
                return true;

            return false;
        }

        /// <summary>
        /// True only if the keys enumerate as 1, 2, 3 ... in order as numbers (Lua integers come as
        /// long); any gap, non-number key or out-of-order enumeration gives false, and an empty
        /// table gives true.
        /// </summary>
        public static bool IsLuaArray(this LuaTable _table)
        {
            bool isArray = true;
            int index = 1; //start at 1, because lua arrays are 1 based
            foreach (object key in _table.Keys)
            {
                // The key type is tested before converting, so a string key "1" fails instead of
                // being converted. Keys 1, 2, 4 fail at the third key, because 4 is not 3.
                if (!(key is double || key is long) || Convert.ToDouble(key) != index)
                {
                    isArray = false;
                    break;
                }
                index++;
            }
            return isArray;
        }
    } //class LuaTableProxyExtensionMethods

    /// <summary>
    /// Each ProtoInclude number identifies a subclass in serialized data. Changing a number changes
    /// how existing data is read, and only the listed instantiations serialize through the base
    /// type.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
    [ProtoContract]
    [ProtoInclude( 10, typeof(LuaTableItem<LuaTableProxy>) )]
    [ProtoInclude( 11, typeof(LuaTableItem<double         >) )]
    [ProtoInclude( 12, typeof(LuaTableItem<string         >) )]
    [ProtoInclude( 13, typeof(LuaTableItem<bool           >) )]
    [ProtoInclude( 14, typeof(LuaTableItem<Vec3           >) )]
    [ProtoInclude( 15, typeof(LuaTableItem<LuaGameObj     >) )]
    [ProtoInclude( 16, typeof(LuaTableItem<LuaPermanentObj>) )]
    [ProtoInclude( 17, typeof(LuaTableItem<int            >) )]
    [ProtoInclude( 18, typeof(LuaTableItem<Rect3          >) )]
    [ProtoInclude( 19, typeof(LuaTableItem<DateTime       >) )]
    [ProtoInclude( 20, typeof(LuaTableItem<TimeSpan       >) )]
    [ProtoInclude( 21, typeof(LuaTableItem<Rect2          >) )]
    [ProtoInclude( 22, typeof(LuaTableItem<AARect2        >) )]
    public abstract class LuaTableItem 
    {
        /// <summary>
        /// Returns the typed subclass directly; a double argument, as in Create(count++), gives a
        /// LuaTableItem&lt;double&gt;.
        /// </summary>
        public static LuaTableItem<T> Create<T>(T value)
        {
            return new LuaTableItem<T>() { Value = value };
        }

        public static LuaTableItem CreateDynamic(object value)
        {
            // Null becomes a LuaGameObj item holding null, so even a null value gets a concrete
            // serializable subclass.
            if (value == null) //null compatible types.
                return LuaTableItem.Create<LuaGameObj>(null);

            Type type = value.GetType();
            // Int64 is converted to double, so a Lua integer 5 becomes the same item as 5.0 and
            // equals it as a key. Values beyond 2^53 lose precision.
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: return LuaTableItem.Create((bool)value);
                case TypeCode.String: return LuaTableItem.Create((string)value);
                case TypeCode.Double: return LuaTableItem.Create((double)value);
                case TypeCode.Int32: return LuaTableItem.Create((int)value);
                case TypeCode.Int64: return LuaTableItem.Create((double)(long)value);
                case TypeCode.DateTime: return LuaTableItem.Create( (DateTime)value );
                default:
                    // An existing item is returned as is rather than wrapped again, so passing an
                    // item through here repeatedly yields the same object.
                    if (type == typeof(LuaTableItem) || type.IsSubclassOf(typeof(LuaTableItem)))
                        return (LuaTableItem)value;

                    if (type == typeof(LuaTableProxy))
                        return LuaTableItem.Create((LuaTableProxy)value);

                    if (type == typeof(Vec3))
                        return LuaTableItem.Create((Vec3)value);

                    if (type == typeof(Rect3))
                        return LuaTableItem.Create((Rect3)value);

                    if (type == typeof(Rect2))
                        return LuaTableItem.Create((Rect2)value);

                    if (type == typeof(AARect2))
                        return LuaTableItem.Create((AARect2)value);

                    if (type == typeof(Vec2))
                        return LuaTableItem.Create((Vec2)value);

                    if (type == typeof(LuaGameObj))
                        return LuaTableItem.Create((LuaGameObj)value);

                    if (type == typeof(LuaPermanentObj))
                        return LuaTableItem.Create((LuaPermanentObj)value);

                    if (type == typeof(TimeSpan))
                        return LuaTableItem.Create((TimeSpan)value);
                    
                    // Any other type, such as float, throws instead of being converted. Lua
                    // integers (long) are stored as doubles above.
                    throw new Exception("[LuaTableItem:CreateDynamic] Type unsupported " + type.ToString());
            }            
        }

        /// <summary>
        /// Gives untyped access for equality, hashing and conversion back to Lua. Setting a value
        /// of the wrong type throws InvalidCastException from the cast in the subclass.
        /// </summary>
        public abstract object UntypedValue { get; set; }

        /// <summary>
        /// Compares wrapped values, which lets items serve as TableData keys. Two null-holding
        /// items are equal whatever their subclass. An int 1 and a double 1.0 differ, because a
        /// boxed int does not equal a boxed double.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this.UntypedValue == null)
                return ((LuaTableItem)obj).UntypedValue == null;

            return this.UntypedValue.Equals(((LuaTableItem)obj).UntypedValue);
        }

        /// <summary>
        /// Consistent with Equals: null-holding items all hash to 0, and the others use the wrapped
        /// value's hash.
        /// </summary>
        public override int GetHashCode()
        {
            return UntypedValue == null ? 0 : UntypedValue.GetHashCode();
        }
    } //class LuaTableItem

    [System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
    [ProtoContract]
    public sealed class LuaTableItem<T> : LuaTableItem
    {
        /// <summary>
        /// Field 1 inside each subclass; the subclass itself is selected by the ProtoInclude tag on
        /// the base.
        /// </summary>
        [ProtoMember(1)]
        public T Value { get; set; }
        public override object UntypedValue { get { return this.Value; } set { this.Value = (T)value; } }
    } //class LuaTableItem<T>

    [System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
    [ProtoContract]
    public class LuaTableProxy
    {
        //The key is a Lua type (string, double, or proxied object) and value is a LuaObject (string, double, whatever...)
        [ProtoMember(1)]
        public Dictionary<LuaTableItem, LuaTableItem> TableData;

        #region Constructors
        public LuaTableProxy()
        {
            TableData = new Dictionary<LuaTableItem, LuaTableItem>();
        }

        /// <summary>
        /// Keeps the given dictionary itself, so later changes made through the caller's reference
        /// appear in this proxy.
        /// </summary>
        public LuaTableProxy( Dictionary<LuaTableItem, LuaTableItem> _tableData)
        {
            TableData = _tableData;
        }

        public LuaTableProxy(int capacity)
        {
            TableData = new Dictionary<LuaTableItem, LuaTableItem>(capacity);
        }

        /// <summary>
        /// Nested tables become nested proxies whether they occur as keys or as values. Anything
        /// else goes through CreateDynamic, which throws on unsupported types such as Lua
        /// functions.
        /// </summary>
        public LuaTableProxy(LuaTable _luaTable)
        {
            TableData = new Dictionary<LuaTableItem, LuaTableItem>();
            foreach (var kvp in _luaTable.Iterator())
            {
                LuaTableItem value;
                if (kvp.Value is LuaTable)
                    value = LuaTableItem.Create(new LuaTableProxy((LuaTable)kvp.Value));
                else
                    value = LuaTableItem.CreateDynamic(kvp.Value);

                LuaTableItem key;
                if (kvp.Key is LuaTable)
                    key = LuaTableItem.Create(new LuaTableProxy((LuaTable)kvp.Key));
                else
                    key = LuaTableItem.CreateDynamic(kvp.Key);

                // Assigning by index lets a later key that compares equal, such as 1 as long after
                // 1.0 as double, overwrite the earlier entry instead of throwing.
                TableData[key] = value;
            }
        }
        #endregion

        /// <summary>
        /// Builds a new table in _activeVM, recursing for values that hold a proxy. Other keys and
        /// values are written unwrapped, so doubles, strings and game objects pass straight to
        /// NLua.
        /// </summary>
        public LuaTable ToLuaTable(LuaVM _activeVM)
        {
            LuaTable outputTable = _activeVM.NewLuaTable();
            foreach (var kvp in TableData)
            {
                object key = kvp.Key.UntypedValue;
                LuaTableProxy luaValueAsProxy = kvp.Value.UntypedValue as LuaTableProxy;
                if (luaValueAsProxy != null)
                {
                    LuaTable subTable = luaValueAsProxy.ToLuaTable(_activeVM);
                    outputTable[key] = subTable;
                    // The parent table still references the sub-table on the Lua side. Disposing
                    // releases only this C# handle, so handles do not pile up for each nested
                    // table.
                    subTable.Dispose();
                }
                else
                    outputTable[key] = kvp.Value.UntypedValue;
            }
            return outputTable;
        }

     } //class LuaTableProxy
} // namespace Gameplay.PublicLua
