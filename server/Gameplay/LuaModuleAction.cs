/*
 * Script actions that load, unload and reload Lua modules for one object, and unload the object's
 * whole Lua environment. LuaLoadObjectAction runs a list of module load actions in order.
 * LuaUnloadModuleAction tears a single module down in the engine and the VM, and in the script
 * model too when the model still lists it. LuaReloadModuleAction chains an unload and a load, then
 * queues a LoadedFromBackup event. When the object's environment exists, LuaUnloadObject drops all
 * handlers, subscriptions and module environments before unloading that environment from the VM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gameplay.PublicLua;
using GameplayProfiler;
using CoreUtil;

namespace Gameplay
{
    public class LuaLoadObjectAction : LuaScriptAction
    {
        List<LuaLoadModuleAction> moduleLoadActions;

        public LuaLoadObjectAction( List<LuaLoadModuleAction> _loadActions )
        {
            moduleLoadActions = _loadActions;
        }

        public override string ToString()
        {
            // For two module loads this produces a string such as
            // "[LuaLoadObjectAction][Modules:combat,loot]".
            return "[LuaLoadObjectAction]" + "[Modules:" + string.Join(",", moduleLoadActions.Select( item => { return item.ModuleName; } ).ToArray()) + "]";
        }

        public override string ToStringCompact()
        {
            return "LO";
        }

        public override bool Execute( LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed )
        {
            if( GameplayModule.ServerInstance.Settings.LogLevel == System.Diagnostics.SourceLevels.All )
            {
                ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Verbose, "[LuaTrace][LuaLoadObjectAction] Object: " + _objectScriptEngine.ObjectHandle.ObjectId );
            }
            // Each load runs with the same VM, engine and timing flag; their return values are
            // ignored, and this action reports true.
            moduleLoadActions.ForEach( action => { action.Execute( _lua, _objectScriptEngine, _isTimed ); } );
            return true;
        }
    }

    public class LuaUnloadModuleAction : LuaScriptAction
    {
        protected ThreadSafeObjectHandle targetObject;
        protected string moduleName;

        public LuaUnloadModuleAction( string _moduleName )
        {
            moduleName = _moduleName;
        }

        public override string ToString()
        {
            return "[LuaUnloadModuleAction]" + "[Module:" + moduleName + "]";
        }
        public override string ToStringCompact()
        {
            return "ULM-" + moduleName;
        }

        public override bool Execute( LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed )
        {
            // Unloading a module that has no environment is a no-op that still reports success.
            if( _objectScriptEngine.ModuleEnvironments.ContainsKey( moduleName ) == false )
                return true;

            ThreadSafeObjectHandle threadSafeObjectHandle = _objectScriptEngine.ObjectHandle;
            ulong objectId = threadSafeObjectHandle.ObjectId;

            // Clean up any event handlers linked to this module
            _objectScriptEngine.UnregisterModuleEventHandlers( moduleName );

            // dispose of module env to free it for garbage collection
            _objectScriptEngine.ModuleEnvironments[ moduleName ].Dispose();
            // The environment is looked up and disposed before its key is removed; reversing the
            // two steps would lose the reference needed to dispose it.
            _objectScriptEngine.ModuleEnvironments.Remove( moduleName );

            // The VM side is released after the engine side, keyed by object id and module name.
            _lua.UnloadModuleEnv( objectId, moduleName );

            bool hasModule = false;
            threadSafeObjectHandle.ExecuteReadOnly<ScriptEngineModel>( model => hasModule = model.AttachedModules.Contains( moduleName ) );
            // The script model is updated only when it still lists the module, so an unload does
            // not send a redundant UnloadModule request.
            if( hasModule )
            {
                _objectScriptEngine.ExecuteComponentUpdate( new ModuleActionRequest( ModuleActionRequestType.UnloadModule, moduleName ) );
            }

            if( GameplayModule.ServerInstance.Settings.LogLevel == System.Diagnostics.SourceLevels.All )
            {
                ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Verbose, "[LuaTrace][LuaUnloadModule] Module: " + moduleName + ", Object: " + objectId );
            }
            return true;
        }
    }

    public class LuaReloadModuleAction : LuaScriptAction
    {
        protected string moduleName;

        public LuaReloadModuleAction( string _moduleName )
        {
            moduleName = _moduleName;
        }

        public override string ToString()
        {
            return "[LuaReloadModuleAction]" + "[Module:" + moduleName + "]";
        }
        public override string ToStringCompact()
        {
            return "RLM-" + moduleName;
        }

        public override bool Execute( LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed )
        {
            bool success = true;
            success = new LuaUnloadModuleAction( moduleName ).Execute( _lua, _objectScriptEngine, _isTimed );
            // Unload returns true even for a module that was not loaded, so reloading an unloaded
            // module simply loads it.
            if( success )
            {
                success = new LuaLoadModuleAction( moduleName, "", false ).Execute( _lua, _objectScriptEngine, _isTimed );
                // The LoadedFromBackup event is enqueued rather than run here, so its handlers
                // fire in a later action after the reload has finished.
                if( success )
                    _objectScriptEngine.EnqueueScriptAction( new LuaEventAction( LuaEventType.LoadedFromBackup, "", LuaArgs.Empty ) );
            }

            return success;
        }
    }

    public class LuaUnloadObject : LuaScriptAction
    {
        public override string ToString()
        {
            return "[LuaUnloadObjectAction]";
        }
        public override string ToStringCompact()
        {
            return "ULO";
        }

        public LuaUnloadObject()
        { }

        public override bool Execute( LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed )
        {
            ulong objectId = _objectScriptEngine.ObjectHandle.ObjectId;
            // Object environments are named by id: object 1234 uses "object1234".
            string envName = "object" + objectId.ToString();
            // A missing environment is logged as a warning and nothing is torn down.
            if( _lua.LuaReferenceExists( envName ) == false )
            {
                ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Warning, "[LuaUnloadObject::Execute] Object does not exist in VM " + objectId );
                return false;
            }

            // Handlers and subscriptions are cleared before the module environments are disposed
            // and the object environment is unloaded from the VM.
            _objectScriptEngine.ClearEventHandlers();
            _objectScriptEngine.ClearSubscriptions();
            foreach( var env in _objectScriptEngine.ModuleEnvironments.Values )
            {
                env.Dispose();
            }
            _objectScriptEngine.ModuleEnvironments.Clear();
            _lua.UnloadObjectEnv( objectId );

            if( GameplayModule.ServerInstance.Settings.LogLevel == System.Diagnostics.SourceLevels.All )
            {
                ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Verbose, "[LuaTrace][LuaUnloadObject] Object: " + objectId );
            }
            return false;
        }
    }
}
