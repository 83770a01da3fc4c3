/*
 * Wraps one NLua state in which every object's scripts run. LuaStaticInit scans the assembly once
 * for script types. Initialize builds the state, publishes those types and the C# callbacks,
 * defines the __RunModule loader and runs globals.lua. LoadModuleEnv chains a module table to a
 * per-object table and then to _G, and runs the module file inside it. Every call into Lua goes
 * through Run, which marks this VM active on the thread and turns a Lua error into a logged null
 * result. Callbacks from scripts find their object through the thread-static component stack and
 * their module through CurrentModuleName. Initialize must come before any other call, and Shutdown
 * releases the state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreUtil;
using CoreUtil.LuaCustomAttributes;
using Gameplay.PublicLua;
using LuaGC = KeraLua.LuaGC;
using NLua;

namespace Gameplay
{
    /// <summary>
    /// One Lua state (NLua). Scripts come from &lt;Rundir&gt;/scripts. Each object gets an
    /// environment "object&lt;id&gt;" over the globals and each module attached to it an
    /// environment over that, with `this` set to the object. [LuaClass] and [LuaEnum] types are
    /// published under their Lua names, and scripts register event handlers with
    /// RegisterEventHandler / RegisterSingleEventHandler / UnregisterEventHandler and call the
    /// functions of LuaGlobalFunctions.
    /// </summary>
    public class LuaVM
    {
        /// <summary>
        /// ThreadStatic gives each thread its own active VM and component stack. A field
        /// initializer would run on only one thread, so the stack is created lazily in its getter
        /// instead.
        /// </summary>
        [ThreadStatic] private static LuaVM activeVM;
        [ThreadStatic] private static Stack<ScriptEngineComponent> activeScriptComponents;
        /// <summary>
        /// Shared by every VM in the process and filled only once.
        /// </summary>
        private static List<KeyValuePair<string, Type>> luaTypes;

        public static LuaVM ActiveVM { get { return activeVM; } }

        public static Stack<ScriptEngineComponent> ActiveScriptComponents
        {
            get { return activeScriptComponents ?? (activeScriptComponents = new Stack<ScriptEngineComponent>()); }
        }

        public static ScriptEngineComponent ActiveScriptComponent
        {
            // The top of the stack is the component currently being served. An empty stack gives
            // null, and ThisObjectHandle is then null too.
            get { return ActiveScriptComponents.Count > 0 ? ActiveScriptComponents.Peek() : null; }
        }

        public readonly string Name;
        public string CurrentModuleName;
        public ulong ObjectFrameTimeMS;
        private NLua.Lua lua;

        public ThreadSafeObjectHandle ThisObjectHandle
        {
            get { return ActiveScriptComponent == null ? null : ActiveScriptComponent.ObjectHandle; }
        }

        /// <summary>Finds the [LuaClass] and [LuaEnum] types once per process.</summary>
        public static void LuaStaticInit()
        {
            // Later calls return at once, so every VM reuses the first scan.
            if (luaTypes != null)
                return;
            luaTypes = new List<KeyValuePair<string, Type>>();
            foreach (Type type in typeof(LuaVM).Assembly.GetTypes())
            {
                // When a type has both attributes, the LuaClass name wins.
                string name = type.GetCustomAttribute<LuaClassAttribute>()?.Name ?? type.GetCustomAttribute<LuaEnumAttribute>()?.Name;
                if (name != null)
                    luaTypes.Add(new KeyValuePair<string, Type>(name, type));
            }
        }

        public LuaVM(string _name)
        {
            Name = _name;
        }

        private static string ScriptPath(string _relativePath)
        {
            return GameplayModule.ServerInstance.Settings.GetDataFilePath(Path.Combine("scripts", _relativePath));
        }

        /// <summary>Publishes the script types and functions, then runs scripts/globals.lua if there is one.</summary>
        public void Initialize()
        {
            LuaStaticInit();
            lua = new NLua.Lua();
            lua.State.Encoding = System.Text.Encoding.UTF8;
            // load_assembly lets import_type resolve the types. Each type then becomes a global
            // under its Lua name; for example, LuaPermanentObj is published as PermanentObj.
            lua.DoString("luanet.load_assembly('" + typeof(LuaVM).Assembly.GetName().Name + "')");
            foreach (var entry in luaTypes)
                lua.DoString(entry.Key + " = luanet.import_type('" + entry.Value.FullName + "')");
            // These three are bound to this instance, so handlers registered from script go to
            // this VM's active component and current module.
            lua.RegisterFunction("RegisterEventHandler", this, GetType().GetMethod(nameof(RegisterEventHandler)));
            lua.RegisterFunction("RegisterSingleEventHandler", this, GetType().GetMethod(nameof(RegisterSingleEventHandler)));
            lua.RegisterFunction("UnregisterEventHandler", this, GetType().GetMethod(nameof(UnregisterEventHandler)));
            // Every public static method of LuaGlobalFunctions becomes a global under its C# name,
            // with no target object.
            foreach (MethodInfo function in typeof(LuaGlobalFunctions).GetMethods(BindingFlags.Public | BindingFlags.Static))
                lua.RegisterFunction(function.Name, null, function);
            // loadfile with env makes the chunk's global reads and writes go to env. Mode 't'
            // accepts only text chunks. error(err) turns a compile error into a LuaException that
            // Run catches.
            lua.DoString("function __RunModule(path, env) local chunk, err = loadfile(path, 't', env) if not chunk then error(err) end chunk() end");
            string globals = ScriptPath("globals.lua");
            if (File.Exists(globals))
                Run(() => lua.DoFile(globals));
            // Initialize leaves this VM active on the calling thread after Run has restored the
            // previous one.
            activeVM = this;
        }

        public void RegisterEventHandler(LuaEventType _eventType, string _identifier, LuaFunction _function)
        {
            // Valid only while a component is on the stack; the module comes from
            // CurrentModuleName, set by LoadModuleEnv or LuaEventHandler.Execute.
            ActiveScriptComponent.RegisterLuaEventHandler(CurrentModuleName, _eventType, _identifier, _function, false);
        }

        public void RegisterSingleEventHandler(LuaEventType _eventType, string _identifier, LuaFunction _function)
        {
            ActiveScriptComponent.RegisterLuaEventHandler(CurrentModuleName, _eventType, _identifier, _function, true);
        }

        public void UnregisterEventHandler(LuaEventType _eventType, string _identifier)
        {
            ActiveScriptComponent.UnregisterLuaEventHandler("", CurrentModuleName, _eventType, _identifier);
        }

        /// <summary>Runs Lua with this VM active; a script error is logged with its stack and gives null.</summary>
        private object[] Run(Func<object[]> _call)
        {
            // Saving and restoring the previous VM lets a call into one VM happen inside a call
            // into another.
            LuaVM previous = activeVM;
            activeVM = this;
            try
            {
                return _call();
            }
            catch (NLua.Exceptions.LuaException e)
            {
                // Only LuaException is caught, and only its message is logged; any other exception
                // still propagates after activeVM is restored.
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[LuaVM:" + Name + "] " + (CurrentModuleName ?? "") + ": " + e.Message);
                return null;
            }
            finally
            {
                activeVM = previous;
            }
        }

        public object[] LuaCallFunc(string _functionName, params object[] _args)
        {
            // A missing global, or one that is not a function, gives null rather than an error.
            LuaFunction function = lua[_functionName] as LuaFunction;
            return function == null ? null : LuaCallFunc(function, _args);
        }

        /// <summary>Lua integers in the results come back as double, Lua's one number type for the callers.</summary>
        public object[] LuaCallFunc(LuaFunction _function, params object[] _args)
        {
            object[] results = Run(() => _function.Call(_args));
            // A Lua integer 3 is returned as 3.0. A null from Run is passed on, so callers can
            // tell a script error from an empty result.
            return results == null ? null : results.Select(r => r is long l ? (double)l : r).ToArray();
        }

        /// <summary>
        /// For example, object id 42 gives "object42".
        /// </summary>
        private static string ObjectEnvName(ulong _objectId) { return "object" + _objectId; }

        /// <summary>
        /// Creates the module's environment under the object's (made on first use), runs
        /// scripts/&lt;module&gt;.lua in it and returns it; null if the file is missing or fails.
        /// </summary>
        public LuaTable LoadModuleEnv(ulong _objectId, string _moduleName)
        {
            string path = ScriptPath(_moduleName + ".lua");
            if (!File.Exists(path))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[LuaVM:" + Name + "] Module not found: " + _moduleName);
                return null;
            }
            string objectEnv = ObjectEnvName(_objectId);
            if (!LuaReferenceExists(objectEnv))
                lua.DoString(objectEnv + " = setmetatable({}, { __index = _G })");
            // Lookups go from the module table to the object table and then to _G, so a module's
            // globals stay private while object-level values stay readable. The table is also kept
            // under "module:<name>" in the object table, so a reload overwrites that key.
            LuaTable env = (LuaTable)lua.DoString("local env = setmetatable({}, { __index = " + objectEnv + " }) " + objectEnv + "['module:" + _moduleName + "'] = env return env")[0];
            // Scripts reach their own object through `this`.
            env["this"] = new LuaGameObj(_objectId);
            string previous = CurrentModuleName;
            CurrentModuleName = _moduleName;
            // Run returns null only on a Lua error. The table stays stored under the object even
            // then, but it is not returned.
            object[] ok = Run(() => { ((LuaFunction)lua["__RunModule"]).Call(path, env); return new object[0]; });
            CurrentModuleName = previous;
            return ok == null ? null : env;
        }

        public void UnloadModuleEnv(ulong _objectId, string _moduleName)
        {
            // The check avoids indexing a nil global, which would raise a Lua error.
            if (LuaReferenceExists(ObjectEnvName(_objectId)))
                lua.DoString(ObjectEnvName(_objectId) + "['module:" + _moduleName + "'] = nil");
        }

        public void UnloadObjectEnv(ulong _objectId)
        {
            // Dropping the global releases the object table and every module table kept in it,
            // once nothing else references them.
            lua[ObjectEnvName(_objectId)] = null;
        }

        public bool LuaReferenceExists(string _name)
        {
            return lua[_name] != null;
        }

        public LuaTable NewLuaTable()
        {
            return (LuaTable)lua.DoString("return {}")[0];
        }

        /// <summary>A script value in a form that can be stored and sent: tables become LuaTableProxy.</summary>
        public static LuaTableItem ToSerializable(object _value)
        {
            if (_value is LuaTable table)
                return LuaTableItem.Create(new LuaTableProxy(table));
            return LuaTableItem.CreateDynamic(_value);
        }

        public static LuaArgs ToSerializableParams(object[] _values)
        {
            if (_values == null)
                return LuaArgs.Empty;
            return new LuaArgs(_values.Select(ToSerializable).ToArray());
        }

        public string GetVMCurrentPackage()
        {
            // For example, "@<module>", or "@<VM name>" when no module is current.
            return "@" + (CurrentModuleName ?? Name);
        }

        public string GetVMStackTrace()
        {
            return lua.GetDebugTraceback();
        }

        public string GetVMSourceLocation()
        {
            // The first traceback line is the "stack traceback:" header, so Skip(1) takes the
            // innermost frame; this part is empty if there is no frame.
            return (CurrentModuleName ?? Name) + " " + lua.GetDebugTraceback().Split('\n').Skip(1).FirstOrDefault()?.Trim();
        }

        public void luaDebugCallStack(string _message)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Warning, _message + "\n" + GetVMStackTrace());
        }

        /// <summary>One step of incremental garbage collection per frame.</summary>
        public void Update()
        {
            // A step of size 0 does one basic step of incremental collection.
            lua.State.GarbageCollector(LuaGC.Step, 0);
        }

        public ulong GetLuaMemoryUse()
        {
            // Count reports kilobytes, so multiplying by 1024 gives bytes; any part of a kilobyte
            // is dropped.
            return (ulong)lua.State.GarbageCollector(LuaGC.Count, 0) * 1024;
        }

        public ulong GetVMMemoryUsage() { return GetLuaMemoryUse(); }

        public float GetLuaStepTime()
        {
            // Times one GC step, the same step that Update performs.
            Stopwatch watch = Stopwatch.StartNew();
            Update();
            return (float)watch.Elapsed.TotalMilliseconds;
        }

        /// <summary>A full collection; returns the memory in use after it.</summary>
        public ulong GarbageCollect()
        {
            lua.State.GarbageCollector(LuaGC.Collect, 0);
            return GetLuaMemoryUse();
        }

        public void StopGarbageCollector() { lua.State.GarbageCollector(LuaGC.Stop, 0); }

        public void RestartGarbageCollector() { lua.State.GarbageCollector(LuaGC.Restart, 0); }

        public void Shutdown()
        {
            lua.Dispose();
            // The VM cannot run anything after this.
            lua = null;
        }
    }
}

namespace Gameplay
{
    public static class LuaTableExtensions
    {
        /// <summary>The table's pairs, as in Lua's pairs().</summary>
        public static IEnumerable<KeyValuePair<object, object>> Iterator(this LuaTable _table)
        {
            // Enumerates lazily, once per pass, as the key/value pairs that NLua exposes for the
            // table.
            foreach (KeyValuePair<object, object> pair in _table)
                yield return pair;
        }
    }
}
