/*
 * Defines update requests that each edit one ScriptEngineModel: attaching or detaching module
 * names, adding, deleting or pruning scheduled events, and replacing the registered handler set.
 * Each request names its target model type through ComponentType and does its work in
 * ExecuteComponentUpdate, which receives the object handle and the model. All requests except
 * UpdateRegisteredHandlers mark the model's data size dirty and then call CommitUpdate with the
 * same handle and model.
 */
using ProtoBuf;
using System;
using System.Linq;

namespace Gameplay
{
    class ModuleActionRequest : ComponentModelUpdateRequest
    {
        public ModuleActionRequestType ActionType;
        public string ScriptName;

        /// <summary>
        /// ComponentType tells the base request which model this request targets. The cast below
        /// depends on that model being a ScriptEngineModel, because `as` yields null for any other
        /// model type.
        /// </summary>
        public override Type ComponentType { get { return typeof(ScriptEngineModel); } }

        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            ScriptEngineModel scriptComp = _componentModel as ScriptEngineModel;

            switch (ActionType)
            {
                // LoadModule and AddModule share one path, and both append ScriptName to
                // AttachedModules. Any action type without a case here changes nothing but still
                // reaches CommitUpdate.
                case ModuleActionRequestType.LoadModule:
                case ModuleActionRequestType.AddModule:
                    {
                        // The module list is about to change, so the model's data size is flagged
                        // dirty first.
                        scriptComp.SetDataSizeDirty();

                        scriptComp.AttachedModules.Add(ScriptName);
                    }
                    break;
                case ModuleActionRequestType.UnloadModule:
                    {
                        scriptComp.SetDataSizeDirty();

                        scriptComp.AttachedModules.Remove(ScriptName);
                    }
                    break;
            }
            
            CommitUpdate(_objectHandle, _componentModel);
        }

        public ModuleActionRequest(ModuleActionRequestType _requestType, string _moduleName)
        {
            ActionType = _requestType;
            ScriptName = _moduleName;
        }
    }

    class AddScheduledEvent : ComponentModelUpdateRequest
    {
        public ScriptEngineScheduledEvent ScheduledEvent;

        public override Type ComponentType { get { return typeof(ScriptEngineModel); } }

        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            ScriptEngineModel model = _componentModel as ScriptEngineModel;
            
            // need to remove existing timers and arrived events so redundant events can't be created
            if (ScheduledEvent.EventType == LuaEventType.Timer || ScheduledEvent.EventType == LuaEventType.Arrived)
            {
                // Where plus ToList builds a new list and stores it on the model, so the filtered
                // result replaces the old list instead of editing it in place.
                model.ScheduledEvents = model.ScheduledEvents.Where(e => (!e.Matches(ScheduledEvent.EventType, ScheduledEvent.EventIdentifier))).ToList();
            }

            // add the new event
            model.ScheduledEvents.Add(ScheduledEvent);

            model.SetDataSizeDirty();

            CommitUpdate(_objectHandle, _componentModel);
        }
    }

    class DelScheduledEvent : ComponentModelUpdateRequest
    {
        public LuaEventType EventType;
        public string EventIdentifier;

        public override Type ComponentType { get { return typeof(ScriptEngineModel); } }

        /// <summary>
        /// Rebuilds the list without every event for which Matches(EventType, EventIdentifier) is
        /// true. If no event matches, the list keeps the same contents and nothing fails.
        /// </summary>
        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as ScriptEngineModel).ScheduledEvents = (_componentModel as ScriptEngineModel).ScheduledEvents.Where(e => (!e.Matches(EventType, EventIdentifier))).ToList();

            (_componentModel as ScriptEngineModel).SetDataSizeDirty();

            CommitUpdate(_objectHandle, _componentModel);
        }
    }

    class RemoveStaleScheduledEvents : ComponentModelUpdateRequest
    {
        public ulong StartTimeMS;

        public override Type ComponentType { get { return typeof(ScriptEngineModel); } }

        /// <summary>
        /// Keeps only events that start strictly after StartTimeMS. With StartTimeMS 1000, events
        /// at 1000 and 1001 leave only the one at 1001.
        /// </summary>
        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as ScriptEngineModel).ScheduledEvents = (_componentModel as ScriptEngineModel).ScheduledEvents.Where(e => (e.StartTimeMS > StartTimeMS)).ToList();
            
            (_componentModel as ScriptEngineModel).SetDataSizeDirty();

            CommitUpdate(_objectHandle, _componentModel);
        }
    }

    class UpdateRegisteredHandlers : ComponentModelUpdateRequest
    {
        public System.Collections.Generic.HashSet<LuaEventKey> RegisteredHandlers;

        public override Type ComponentType { get { return typeof(ScriptEngineModel); } }
        /// <summary>
        /// BroadcastToUsers is false, so a successful request sends no ObjectUpdateMessage to
        /// users.
        /// </summary>
        public override bool BroadcastToUsers { get { return false; } }

        /// <summary>
        /// Stores the given set itself on the model, replacing the old one. Unlike the other
        /// requests, this one neither marks the data size dirty nor calls CommitUpdate.
        /// </summary>
        protected override void ExecuteComponentUpdate(ThreadSafeObjectHandle _objectHandle, ObjectComponentModel _componentModel, ref ComponentUpdateResponse _response)
        {
            (_componentModel as ScriptEngineModel).RegisteredHandlers = RegisteredHandlers;
        }
    }
}
