/*
 * Carries an argument list for Lua calls as a protobuf-serializable array of LuaTableItem values.
 * No arguments, or a single null one, leaves the array null rather than empty, so Args may be
 * null.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Gameplay.PublicLua
{
    [System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
    [ProtoContract]
    public class LuaArgs
    {
        [ProtoMember(1)]
        LuaTableItem[] args = null;
        public LuaTableItem[] Args { get { return args; } }
        public static LuaArgs Empty { get { return new LuaArgs(); } }

#pragma warning disable CA2214 // Do not call overridable methods in constructors
        public LuaArgs() { }
        public LuaArgs(params LuaTableItem[] _args)
        {
            // A lone item whose value is null counts as no arguments, so Args stays null. Two
            // items are kept even if both hold null.
            if (_args.Length > 1 || (_args.Length == 1 && _args[0].UntypedValue != null))
                args = _args;
        }
        public LuaArgs(params object[] _args)
#pragma warning restore CA2214 // Do not call overridable methods in constructors
        {
            if (_args.Length > 1 || (_args.Length == 1 && _args[0] != null))
            {
                //Convert the args to LuaTableItems automatically
                args = new LuaTableItem[_args.Length];
                for (var i = 0; i < _args.Length; ++i)
                {
                    // Among several arguments, a null entry becomes a LuaGameObj item holding
                    // null, the same item CreateDynamic gives for null.
                    if (_args[i] != null)
                        args[i] = LuaTableItem.CreateDynamic(_args[i]);
                    else
                        args[i] = LuaTableItem.Create<LuaGameObj>(null);
                }
            }
        }

        /// <summary>
        /// Inputs that are null or have a null array count as zero-length; the others are copied in
        /// order into one new array.
        /// </summary>
        public static LuaArgs Concat(params LuaArgs[] _argsToConcat)
        {
            //get length
            var length = 0;
            foreach (var eachArgs in _argsToConcat)
                length += (eachArgs == null || eachArgs.args == null) ? 0 : eachArgs.args.Length;

            LuaTableItem[] bufferTableItems = new LuaTableItem[length];
            var curIndex = 0;
            foreach (var eachArgs in _argsToConcat)
            {
                if (eachArgs != null && eachArgs.args != null)
                {
                    eachArgs.args.CopyTo(bufferTableItems, curIndex);
                    curIndex += eachArgs.args.Length;
                }
            }
            // The result always has a non-null array, zero-length when every input is empty,
            // unlike the constructors.
            return new LuaArgs() { args = bufferTableItems };
        }
    }
} // namespace Gameplay.PublicLua
