/*
 * Two queued script actions that run against an object's Lua VM and script engine. LuaCall invokes
 * one Lua function with fixed arguments under a named module, then hands the returned values to an
 * optional callback. LuaEventAction runs every handler registered on the engine for an event type
 * and identifier with the stored arguments, optionally inside a timing scope. It unregisters
 * handlers marked single-use after they run. Both log a verbose trace only when the server log
 * level is All, and both return true.
 */
using System;
using System.Linq;
using NLua;
using Gameplay.PublicLua;
using GameplayProfiler;
using CoreUtil;

namespace Gameplay
{
    public class LuaCall : LuaScriptAction
    {
        protected string moduleName;
        LuaFunction function;
        object[] args;
        string debugInfo;
        Action<object[]> resultCallback;

        public LuaCall( ThreadSafeObjectHandle _objectEnvironment, string _moduleName, LuaFunction _function, object[] _args, Action<object[]> _callback = null )
            : base()
        {
            moduleName = _moduleName;
            function = _function;
            args = _args;
            resultCallback = _callback;
        }

        public override string ToString()
        {
            return "[LuaCall]" + "[Module:" + moduleName + "]" + "[DebugInfo:" + debugInfo + "]";
        }

        public override string ToStringCompact()
        {
            return "LC-" + moduleName;
        }

        public override bool Execute( LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed )
        {
            if( GameplayModule.ServerInstance.Settings.LogLevel == System.Diagnostics.SourceLevels.All )
            {
                ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Verbose, "[LuaTrace][LuaCall] Module: " + moduleName + ", Object: " + _objectScriptEngine.ObjectHandle.ObjectId + ", Source: " + debugInfo );
            }

            // The VM's current module name is set for the duration of the call and then put back,
            // so whatever ran before sees its own module name again.
            string prevModuleName = _lua.CurrentModuleName;
            _lua.CurrentModuleName = moduleName;
            object[] result = _lua.LuaCallFunc( function, args );
            _lua.CurrentModuleName = prevModuleName;

            // The callback receives the raw result array from LuaCallFunc.
            if( resultCallback != null )
                resultCallback.Invoke( result );
            return true;
        }
    }

    public class LuaEventAction : LuaScriptAction
    {
        LuaEventType eventType;
        string eventIdentifier;
        LuaArgs handlerArgs;

        public LuaEventAction( LuaEventType _eventType, string _eventIdentifier, LuaArgs _handlerArgs )
        {
            eventType = _eventType;
            eventIdentifier = _eventIdentifier;
            handlerArgs = _handlerArgs;
        }

        public override string ToString()
        {
            return "[LuaEventAction]" + "[EventType:" + eventType.ToString() + "]"
                + "[EventIdentifier:" + eventIdentifier + "]";
        }

        public override string ToStringCompact()
        {
            // Only the first ten characters of the identifier are kept, so "PlayerDiedNearGate"
            // gives "EA-<type>:PlayerDied". A null identifier yields an empty suffix.
            return "EA-" + eventType.ToString() + ":" + eventIdentifier?.Substring( 0, Math.Min( eventIdentifier.Length, 10 ) );
        }

        public override bool Execute( LuaVM _lua, ScriptEngineComponent _objectScriptEngine, bool _isTimed )
        {
            if( GameplayModule.ServerInstance.Settings.LogLevel == System.Diagnostics.SourceLevels.All )
            {
                ShardEngineDebug.DebugLog( System.Diagnostics.TraceEventType.Verbose, "[LuaTrace][LuaEventAction] Object: " + _lua.ThisObjectHandle?.ObjectId + ", EventType: " + eventType.ToString() + ", EventId: " + eventIdentifier );
            }

            // go through all the handlers registered for this event
            foreach( var evtHandler in _objectScriptEngine.GetMatchingHandlers( eventType, eventIdentifier ).ToArray() )
            {
                // The handlers were copied to an array before the loop, so unregistering
                // single-use ones below does not change the collection being enumerated.
                if( _isTimed )
                {
                    // Each handler gets its own timing scope named by its compact string, and the
                    // scope closes when the using block ends.
                    using( var bench = new FrameTimeScope( evtHandler.ToStringCompact() ) )
                    {
                        evtHandler.Execute( _objectScriptEngine.ObjectHandle, handlerArgs );
                    }
                }
                else
                {
                    evtHandler.Execute( _objectScriptEngine.ObjectHandle, handlerArgs );
                }
                if( evtHandler.IsSingle )
                {
                    _objectScriptEngine.UnregisterLuaEventHandler( evtHandler );
                }
            }
            return true;
        }
    }

}
