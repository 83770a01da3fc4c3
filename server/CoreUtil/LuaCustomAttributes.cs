using System;

namespace CoreUtil.LuaCustomAttributes
{
    /// <summary>Marks a class that the Lua VM publishes to scripts under Name.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class LuaClassAttribute : Attribute
    {
        public string Name;
    }

    /// <summary>Marks an enum that the Lua VM publishes to scripts under Name.</summary>
    [AttributeUsage(AttributeTargets.Enum, Inherited = false)]
    public class LuaEnumAttribute : Attribute
    {
        public string Name;
    }
}
