/*
 * Defines the queued units of script work and the script-facing wrappers that a script engine
 * component runs against a shared LuaVM. A LuaLoadModuleAction asks the VM for a new module
 * environment and swaps it into the component's environment map, disposing any previous one. It
 * records the module in the object's ScriptEngineModel only if it is not already listed, and can
 * queue a ModuleAttached event that carries its initializer. LuaEventHandler keeps one module's
 * registered Lua function and calls it with that module set as the VM's current module.
 * LuaPermanentObj forwards visual-state and position calls for a permanent object id to
 * ObjectDatabase.
 */
using System;
using System.Linq;
using CoreUtil;
using CoreUtil.LuaCustomAttributes;
using Gameplay.PublicLua;
using NLua;
using ProtoBuf;

namespace Gameplay
{
    /// <summary>A piece of script work queued on an object's script engine.</summary>
    public abstract class LuaScriptAction
    {
        /// <summary>Returns whether the action succeeded.</summary>
        public abstract bool Execute(LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed);

        /// <summary>
        /// Short log label, such as "LM-&lt;module&gt;" for a load-module action.
        /// </summary>
        public abstract string ToStringCompact();
    }

    public class ScriptActionException : ShardsException
    {
        public ScriptActionException(string _message) : base(_message) { }
    }

    public class InvalidSharedStateEntryType : ShardsException
    {
        public InvalidSharedStateEntryType(string _message) : base(_message) { }
    }

    public class IllegalObjvarValueException : ShardsException
    {
        public IllegalObjvarValueException(string _message) : base(_message) { }
    }

    /// <summary>A permanent object as scripts see it.</summary>
    [LuaClass(Name = "PermanentObj")]
    [ProtoContract]
    public class LuaPermanentObj
    {
        /// <summary>
        /// Id is the only serialized member and the only thing equality and hashing look at.
        /// </summary>
        [ProtoMember(1)] public uint Id { get; set; }

        /// <summary>
        /// protobuf-net uses this parameterless constructor to create the instance before it
        /// assigns Id.
        /// </summary>
        public LuaPermanentObj() { }

        public LuaPermanentObj(uint _id) { Id = _id; }

        /// <summary>Sets the visual state by name (ObjectTagDefinitions.xml; "Default" is the first), with its collision.</summary>
        public void SetVisualState(string _stateName)
        {
            // The change is sent as a SetVisualStateRequest message rather than applied here.
            ObjectDatabase.Instance.EnqueueMessage(new SetVisualStateRequest { PermanentId = Id, StateName = _stateName }, true);
        }

        public string GetVisualState() { return ObjectDatabase.Instance.GetPermanentObjectState(Id); }

        public CoreUtil.ShardEngineMath.Vec3 GetLoc() { return ObjectDatabase.Instance.GetPermanentObject(Id).WorldPosition; }

        /// <summary>
        /// Two wrappers built for the same permanent object compare equal, and GetHashCode gives
        /// them the same hash.
        /// </summary>
        public override bool Equals(object _other) { return _other is LuaPermanentObj p && p.Id == Id; }

        public override int GetHashCode() { return Id.GetHashCode(); }
    }

    /// <summary>A Lua function a module registered for an event on its object.</summary>
    public class LuaEventHandler : IDisposable
    {
        public readonly string ModuleName;
        public readonly string PackageName;
        public readonly LuaEventType EventType;
        public readonly string EventIdentifier;
        public readonly bool IsSingle;
        /// <summary>
        /// Public and mutable; nothing in this class sets or reads it.
        /// </summary>
        public string CallStack;
        /// <summary>
        /// The VM whose state owns the function; table arguments are rebuilt in it.
        /// </summary>
        private readonly LuaVM vm;
        /// <summary>
        /// Set to null by Dispose, which turns Execute into a no-op.
        /// </summary>
        private LuaFunction function;

        public LuaEventHandler(LuaVM _vm, string _moduleName, string _packageName, LuaEventType _eventType, string _eventIdentifier, LuaFunction _function, bool _isSingle)
        {
            vm = _vm;
            ModuleName = _moduleName;
            PackageName = _packageName;
            EventType = _eventType;
            EventIdentifier = _eventIdentifier;
            function = _function;
            IsSingle = _isSingle;
        }

        public bool SourceMatches(string _moduleName)
        {
            return ModuleName == _moduleName;
        }

        /// <summary>Calls the function with the event's arguments as Lua values, as its module.</summary>
        public void Execute(ThreadSafeObjectHandle _objectHandle, LuaArgs _args)
        {
            // A disposed handler returns without calling anything.
            if (function == null)
                return;
            // Each LuaTableItem is unwrapped to its untyped value, and a null item becomes nil.
            // LuaTableProxy values are rebuilt as live tables in this handler's VM. For example,
            // [proxy, 5] becomes [LuaTable, 5]. A null LuaArgs or a null Args array gives no
            // arguments.
            object[] args = (_args == null || _args.Args == null) ? new object[0] : _args.Args.Select(item =>
            {
                object value = item == null ? null : item.UntypedValue;
                return value is LuaTableProxy proxy ? proxy.ToLuaTable(vm) : value;
            }).ToArray();
            string previous = vm.CurrentModuleName;
            // While the function runs, RegisterEventHandler calls made inside it are attributed to
            // this handler's module; the previous name is put back afterwards so outer code keeps
            // its own module.
            vm.CurrentModuleName = ModuleName;
            vm.LuaCallFunc(function, args);
            vm.CurrentModuleName = previous;
        }

        public string ToStringCompact()
        {
            // Gives "EH-<module>:<event type>".
            return "EH-" + ModuleName + ":" + EventType;
        }

        public override string ToString()
        {
            return "[LuaEventHandler][Module:" + ModuleName + "][Package:" + PackageName + "][Event:" + EventType + ":" + EventIdentifier + "]";
        }

        public void Dispose()
        {
            // The function is nulled after disposal, so a second Dispose finds null and does
            // nothing.
            if (function != null)
                function.Dispose();
            function = null;
        }
    }

    /// <summary>
    /// Loads a module into its object: runs the script in a new environment, records the module
    /// in the object's model and, when asked, raises ModuleAttached with the initializer.
    /// </summary>
    public class LuaLoadModuleAction : LuaScriptAction
    {
        public readonly string ModuleName;
        private readonly object initializer;
        private readonly bool raiseAttached;

        public LuaLoadModuleAction(string _moduleName, string _initializer, bool _raiseAttached)
        {
            ModuleName = _moduleName;
            // An empty string counts as no initializer, so the attach event then gets
            // LuaArgs.Empty.
            initializer = string.IsNullOrEmpty(_initializer) ? null : _initializer;
            raiseAttached = _raiseAttached;
        }

        public LuaLoadModuleAction(string _moduleName, LuaTableProxy _initializer, bool _raiseAttached)
        {
            ModuleName = _moduleName;
            initializer = _initializer;
            raiseAttached = _raiseAttached;
        }

        public override string ToString() { return "[LuaLoadModuleAction][Module:" + ModuleName + "]"; }

        public override string ToStringCompact() { return "LM-" + ModuleName; }

        public override bool Execute(LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed)
        {
            ThreadSafeObjectHandle handle = _objectScriptEngine.ObjectHandle;
            LuaTable env = _lua.LoadModuleEnv(handle.ObjectId, ModuleName);
            // LoadModuleEnv gives null when the script file is missing or fails to run; the action
            // then reports failure and keeps any earlier environment in place.
            if (env == null)
                return false;
            // On a reload the old environment table is disposed before the new one replaces it in
            // the map.
            if (_objectScriptEngine.ModuleEnvironments.TryGetValue(ModuleName, out LuaTable old))
                old.Dispose();
            _objectScriptEngine.ModuleEnvironments[ModuleName] = env;

            bool hasModule = false;
            // The model is only read here. The load request is issued only when the module is not
            // yet listed, so reloading a module does not add it twice.
            handle.ExecuteReadOnly<ScriptEngineModel>(model => hasModule = model.AttachedModules.Contains(ModuleName));
            if (!hasModule)
                _objectScriptEngine.ExecuteComponentUpdate(new ModuleActionRequest(ModuleActionRequestType.LoadModule, ModuleName));

            if (raiseAttached)
                _objectScriptEngine.EnqueueScriptAction(new LuaEventAction(LuaEventType.ModuleAttached, ModuleName, initializer == null ? LuaArgs.Empty : new LuaArgs(LuaTableItem.CreateDynamic(initializer))), true);
            return true;
        }
    }
}
