#define ENABLE_PROFILING
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil;
using ComponentModelObject = Gameplay.ObjectComponentModel;
using ItemStateServer;
using NLua;
using Gameplay.PublicLua;
using System.Diagnostics;
using System.Threading;

namespace Gameplay
{
	public class ScriptEngineComponent : ThreadedObjectComponent
	{
		/// <summary>
		/// If true the ObjectID has been assigned by the server.
		/// This implies that ObjectHandle is valid
		/// </summary>
		private bool objectLoaded = false;

		/// <summary>
		/// On what frequency this component may be updated
		/// </summary>
		public override TimeSpan UpdateFrequency
		{
            get
            {
                //If the object the component is attached to is contained in another contained give me the slower update speed
                if (ObjectHelpers.IsInContainer(objectHandle, false))
                    return c_ContainedUpdateSpeed;

                //Otherwise use the default update speed
                return c_DefaultUpdateSpeed;
            }
		}

		/// <summary>
		/// Returns the LuaVM hosting all the lua actions assigned to this component
		/// </summary>
		public LuaVM AssignedLuaVM
		{
			get 
			{ 
				if( ParentRef == null || ParentRef.AssignedThread == null )
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[ScriptEngineComponent:AssignedLuaVM] ParentRef is null on active script component!");
                    return null;
                }
				return this.ParentRef.AssignedThread.LuaVMInstance; 
			}
		}

        public Dictionary<string, LuaTable> ModuleEnvironments { get { return moduleEnvironments; } }

        private Stopwatch actionTimer = new Stopwatch();
        
        /// <summary>
		/// Those are the currently pending scheduled events
        /// The lower time key is first
		/// </summary>
        private SortedList<ulong, ScriptEngineScheduledEvent> scheduledEvents = new SortedList<ulong, ScriptEngineScheduledEvent>(new DuplicateKeyComparer<ulong>());

        /// <summary>
        /// Every frame we take from this to execute the event handlers
        /// </summary>
        private Queue<LuaScriptAction> scriptActions = new Queue<LuaScriptAction>();

        public struct HandlerKey
        {
            public String ModuleName
            {
                get { return moduleName; }
                set { moduleName = value; }
            }
            public String moduleName;

            public String PackageName
            {
                get { return packageName; }
                set { packageName = value; }
            }
            public String packageName;

            public override bool Equals(object obj)
            {
                return this.moduleName == ((HandlerKey)obj).moduleName &&
                    this.packageName == ((HandlerKey)obj).packageName;
            }

            public override int GetHashCode()
            {
                return this.moduleName.GetHashCode() ^ this.packageName.GetHashCode();
            }

            public override string ToString()
            {
                return "{LuaHandlerKey Module: " + moduleName + " Package: " + packageName + "}";
            }
        }

        public Dictionary<LuaEventKey, Dictionary<HandlerKey, LuaEventHandler>> eventHandlers = new Dictionary<LuaEventKey, Dictionary<HandlerKey, LuaEventHandler>>();

        /// <summary>
        /// Container of active subscriptions
        /// </summary>
        private Dictionary<String, ObjectDatabaseSubscription> subscriptions = new Dictionary<String, ObjectDatabaseSubscription>();

        /// <summary>
        /// Container of module environments for each loaded lua module
        /// </summary>
        private Dictionary<String, LuaTable> moduleEnvironments = new Dictionary<string, LuaTable>();

        internal ScriptEngineComponent(ThreadSafeObjectHandle _objectHandle, ThreadSafeComponentModelHandle _componentModelHandle, ObjectInstance _parentRef, bool _fromBackup = false)
            : base(_objectHandle, _componentModelHandle, _parentRef)
		{
            //Register special messages for handling in the Update function)
            _parentRef.RegisterHandler(typeof(AttachModuleRequest), HandleAttachModuleRequest);
            _parentRef.RegisterHandler(typeof(DetachModuleRequest), HandleDetachModuleRequest);
            _parentRef.RegisterHandler(typeof(ReloadModuleRequest), HandleReloadModuleRequest);
            _parentRef.RegisterHandler(typeof(AddScheduledEventRequest), HandleAddScheduledEventRequest);
            _parentRef.RegisterHandler(typeof(DelScheduledEventRequest), HandleDelScheduledEventRequest);
            _parentRef.RegisterHandler(typeof(SpawnObjectResponse), HandleSpawnObjectResponse);
            _parentRef.RegisterHandler(typeof(DestroyObjectResponse), HandleDestroyObjectResponse);
            _parentRef.RegisterHandler(typeof(GlobalVarWriteRequest), HandleGlobalVarWriteRequest);

            ///We are initialized with a list of modules to load. Enque loading of these
            ///modules immediately in the same way that modules are loaded later.
            IEnumerable<String> initialModules = null;
            Dictionary<String, String> templateInitializers = new Dictionary<string, string>();
            Boolean hasInitialModules = _componentModelHandle.ExecuteReadOnly<ScriptEngineModel>(delegate(ScriptEngineModel compModel)
            {
                initialModules = compModel.AttachedModules;
                templateInitializers = compModel.TemplateInitializers;
            });

            if (hasInitialModules && initialModules != null && initialModules.Any())
            {
                List<LuaLoadModuleAction> loadActions = new List<LuaLoadModuleAction>();
                foreach (String moduleName in initialModules)
                {
                    String modInitializer = "";
                    if (templateInitializers != null && templateInitializers.ContainsKey(moduleName))
                    {
                        modInitializer = templateInitializers[moduleName];
                    }
                    loadActions.Add(new LuaLoadModuleAction(moduleName, modInitializer, !_fromBackup));
                }
                EnqueueScriptAction(new LuaLoadObjectAction(loadActions), _fromBackup);
            }

            //If this component is being loaded from a backup
            //we need to enqueue the LoadedFromBackup event handler
            //AND also check the model for scheduled events
            //and enqueue those
            if (_fromBackup)
            {
                scriptActions.Enqueue(new LuaEventAction(LuaEventType.LoadedFromBackup, "", LuaArgs.Empty));

                List<ScriptEngineScheduledEvent> savedEvents = null;
                Boolean hasSavedEvents = _componentModelHandle.ExecuteReadOnly<ScriptEngineModel>(delegate(ScriptEngineModel compModel)
                {
                    savedEvents = compModel.ScheduledEvents;
                });

                //Enqueue all the backup scheduled events (if any)
                if (hasSavedEvents && savedEvents != null)
                {
                    foreach (var schedEvent in savedEvents)
                    {
                        //We have to bypass the normal enqueue call because it can run the events
                        //directly, which we don't want
                        scheduledEvents.Add(schedEvent.StartTimeMS, schedEvent);
                    }
                }
            }
		}

		public override void Update()
		{
			using(new FrameTimeScope("ScriptEngineUpdate"))
			{
				//Get current state of things
                int actCount = scheduledEvents.Count;
                int subCount = subscriptions.Count;
                int funcCount = scriptActions.Count;

				//If there is no work to be done just bail early
                if (actCount == 0 && subCount == 0 && funcCount == 0)
				{
				    using(new FrameTimeScope("ScriptEngineUpdateA"))
				    {
				        //If the object had already been loaded and had its static array populated but now has
				        //no modules it should be destroyed!
				        if (objectLoaded)
				        {
				            //Check if this object has no attached modules
				            ScriptEngineModel m = (ScriptEngineModel)(ComponentModelObject)componentModelHandle.AquireReadLock();
				            if (m.AttachedModules.Count == 0)
				            {
				                //As this object has no attached modules it exists wholly within ScriptEngine
				                //therefore we should remove it.
				                objectHandle.RemoveComponent(ObjectComponentModel.Category.ScriptEngine);
				            }
				        }

				        return;
				    }
				}

				//Remember what the current time is in MS
				ulong msTime = ShardsSimulationTime.TimeMS;
				
				//If we have not yet loaded object and we are to bind
				//to it and get our first Update call
                if (!objectLoaded && scriptActions.Count > 0)
				{
				    using(new FrameTimeScope("ScriptEngineUpdateB"))
				    {
                        if (scriptActions.Peek() is LuaLoadObjectAction)
				        {
							LuaVM.ActiveScriptComponents.Push( this );
				            //Execute our special object load
				            AssignedLuaVM.ObjectFrameTimeMS = ShardsSimulationTime.TimeMS;
                            this.ExecuteAction(scriptActions.Dequeue());
							LuaVM.ActiveScriptComponents.Pop();
				        }
				        //We have got our first Bind Object call and have loaded the object so
				        //we can set this flag
				        objectLoaded = true;
				    }
				}

				//Look for anything in the scheduled events
				msTime = ShardsSimulationTime.TimeMS;
				//If we do not have any scheduled events there is no need to check
				if(scheduledEvents.Count > 0)
				{
					using(new FrameTimeScope("CheckScheduledEvents"))
					{
	                    //This list keeps track of everything that will be dispatched this frame so
	                    // it can all be removed at once
	                    List<ScriptEngineScheduledEvent> toExecute = new List<ScriptEngineScheduledEvent>();
	                    while (scheduledEvents.Count > 0)
	                    {
	                        var nextActiveEvent = scheduledEvents.Values[0];
	                        if (msTime < nextActiveEvent.StartTimeMS)
	                        {
	                            break;
	                        }
	                        toExecute.Add(nextActiveEvent);
	                        scheduledEvents.RemoveAt(0);
	                    }
	
	                    if (toExecute.Any())
	                    {
	                        //Dispatch the update to have all the scheduled events removed from the model
	                        //by calling this function with a request
	                        this.ExecuteComponentUpdate(new RemoveStaleScheduledEvents()
	                        {
	                            StartTimeMS = msTime,
	                        });
	                    }
	
	                    foreach (var executeEvent in toExecute)
	                    {
	                        executeEvent.Execute(this);
	                    }
					}
				}

				//if there is anything to do with subscriptions
				if (subscriptions.Count > 0)
				{
					using(new FrameTimeScope("Subscriptions"))
					{
					    foreach (var sub in subscriptions.ToArray())
					    {
					        if (GameplayModule.ServerInstance.Settings.LuaProfilingEnabled)
					        {
					            using (new FrameTimeScope(sub.Key)) //Give all updates a specific name for easier profiling
					            {
					                sub.Value.Update(msTime);
					            }
					        }
					        else
					        {
					            sub.Value.Update(msTime);
					        }
					    }
					}
				}

				//Check the lua event queue
				if (scriptActions.Count > 0)
				{
					using(new FrameTimeScope("ScriptActions"))
					{
                        funcCount = scriptActions.Count;

						LuaVM.ActiveScriptComponents.Push( this );
                        AssignedLuaVM.ObjectFrameTimeMS = ShardsSimulationTime.TimeMS;

                        //Swap the events out with empty queue
                        Queue<LuaScriptAction> queueCopy = scriptActions;
                        scriptActions = new Queue<LuaScriptAction>();

                        //Loop over current actions 1 by 1 executing them, as we go
                        //we discard any actions that may get enqueued while we are executing
                        //the current batch of actions.  We will handle those actions later
                        //rather than risking execution going on too long
                        foreach (var eventAction in queueCopy)
                        {
                            //Execute our event
                            if (!this.ExecuteAction(eventAction))
                            {
                                //If false was returned, don't loop anymore as the object we are running scripts on just got destroyed
                                break;
                            }
                        }

						LuaVM.ActiveScriptComponents.Pop();
					}
				}

                //We have finished all the work this frame, so if we
                //are currently loaded with no attached modules
                //then destroy our object
                if ( objectLoaded )
                {
                    //Check if this object has no attached modules
                    ScriptEngineModel m = (ScriptEngineModel)(ComponentModelObject)componentModelHandle.AquireReadLock();
                    if ( m.AttachedModules.Count == 0 )
                    {
                        using(new FrameTimeScope("ScriptEngineUpdateC"))
                        {
                            objectHandle.RemoveComponent(ObjectComponentModel.Category.ScriptEngine);
                        }
                    }
                }
			}
		}

        /// <summary>
        /// Called when this component will be destroyed
        /// </summary>
        public override void Shutdown()
        {
            Boolean hasModule = false;
            objectHandle.ExecuteReadOnly<ScriptEngineModel>(delegate(ScriptEngineModel model)
            {
                hasModule = model.AttachedModules.Any();
            });
            
            if (hasModule)
            {
                using (new DebugLogScope("scripting"))
                {
                    //Remove this object from the lua thread
                    LuaUnloadObject action = new LuaUnloadObject();
                    action.Execute(this.AssignedLuaVM, this, false);
                }
            }

            //Unregister our special message handlers
            ParentRef.UnregisterHandler(typeof(AttachModuleRequest));
            ParentRef.UnregisterHandler(typeof(DetachModuleRequest));
            ParentRef.UnregisterHandler(typeof(ReloadModuleRequest));
            ParentRef.UnregisterHandler(typeof(AddScheduledEventRequest));
            ParentRef.UnregisterHandler(typeof(DelScheduledEventRequest));
            ParentRef.UnregisterHandler(typeof(SpawnObjectResponse));
            ParentRef.UnregisterHandler(typeof(DestroyObjectResponse));
            ParentRef.UnregisterHandler(typeof(GlobalVarWriteRequest));
        }

        #region Performance Profiling Stuff

        static public Dictionary<string, List<ActionData>> RunningActions  = null;
        static public Dictionary<string, List<ActionData>> FrameActions    = null;
        static public int   FrameSubTime   = 0;

        public class ActionData
        {
            public ulong ObjectId;
            public string CreationTemplate;
            public string CurrentModule;
            public Int64 ElapsedMS;
            public string ScriptAction;
        }

        #endregion

        internal bool ExecuteTimedAction(LuaScriptAction _scriptAction)
        {
            actionTimer.Reset();
            actionTimer.Start();
            Boolean ret;
            using (new FrameTimeScope(_scriptAction.ToStringCompact()))
            {
                ret = _scriptAction.Execute(this.AssignedLuaVM, this, true);
            }
            actionTimer.Stop();

            //Do logging here
            string CurrentModule    = this.AssignedLuaVM.CurrentModuleName ?? "";
            string objTemplate      = ObjectHelpers.GetCreationTemplate(objectHandle);
            if (GameplayModule.ServerInstance.Settings.LogLevel == SourceLevels.Verbose)
            {
                string note = actionTimer.ElapsedMilliseconds > 100 ? " <--" : "";

                using (new DebugLogScope("debugLog"))
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[LuaTrace][ScriptActionTimer][" +
                        objectHandle.ObjectId + "][" + objTemplate + "][" + CurrentModule + "] " +
                        "Elapsed: " + actionTimer.ElapsedMilliseconds + " " + _scriptAction + note);
                }
            }


            /// If action collection has been enabled record the timing of this action
#if ENABLE_PROFILING
            if ((ScriptEngineComponent.FrameActions != null) || (ScriptEngineComponent.RunningActions != null))
            {
                string action = _scriptAction.ToString();
                ActionData data = new ActionData
                {
                    ObjectId = this.objectHandle.ObjectId,
                    CreationTemplate = objTemplate,
                    CurrentModule = CurrentModule,
                    ElapsedMS = actionTimer.ElapsedMilliseconds,
                    ScriptAction = _scriptAction.ToString()
                };

                if (ScriptEngineComponent.FrameActions != null)
                {
                    if (ScriptEngineComponent.FrameActions.ContainsKey(action))
                    {
                        ScriptEngineComponent.FrameActions[action].Add(data);
                    }
                    else
                    {
                        ScriptEngineComponent.FrameActions.Add(action, new List<ActionData> { data });
                    }
                }

                if (ScriptEngineComponent.RunningActions != null)
                {
                    // Add the data to the list for this action
                    if (ScriptEngineComponent.RunningActions.ContainsKey(action))
                    {
                        ScriptEngineComponent.RunningActions[action].Add(data);
                    }
                    else
                    {
                        ScriptEngineComponent.RunningActions.Add(action, new List<ActionData> { data });
                    }
                }
            }
#endif

            actionTimer.Stop();

            return ret;
        }

        internal bool ExecuteAction(LuaScriptAction _scriptAction)
        {
            using (new DebugLogScope("scripting"))
            {
                // If this script engine has enabled profiling then benchmark all
                // actions while they are being executed.
                if (GameplayModule.ServerInstance.Settings.LuaProfilingEnabled)
                {
                    return ExecuteTimedAction(_scriptAction);
                }
                else
                {
                    return _scriptAction.Execute(this.AssignedLuaVM, this, false);
                }
            }
        }

        internal void RegisterLuaEventHandler(String _packageName, String _luaSource, LuaEventType _eventType, String _eventIdentifier, LuaFunction _luaFunction, Boolean _isSingle, Boolean _isOverride)
        {
            if (_eventIdentifier == null)
            {
                _eventIdentifier = "";
            }
            LuaEventKey eventKey = new LuaEventKey { EventType = _eventType, EventIdentifier = _eventIdentifier };

            Dictionary<HandlerKey, LuaEventHandler> handlerList;
            if (!eventHandlers.TryGetValue(eventKey, out handlerList))
            {
                handlerList = new Dictionary<HandlerKey, LuaEventHandler>();
                eventHandlers.Add(eventKey, handlerList);
            }

            HandlerKey handleKey = new HandlerKey { ModuleName = _luaSource, PackageName = _packageName };
            LuaEventHandler handler = null;
            if (!handlerList.TryGetValue(handleKey, out handler) &&  // If handler key doesn't exist already and
                !_packageName.Contains(':'))                         // the package doesn't already have a link id on it then
            {
                //Try again with "default" value
                handleKey = new HandlerKey { ModuleName = _luaSource, PackageName = "default:" + _packageName };
                handlerList.TryGetValue(handleKey, out handler);
            }

            if (handler != null)
            {
                if (!_isOverride)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[LuaTrace][RegisterEventHandler] Replacing event handler " +
                        "Object: " + objectHandle.ObjectId + ", " +
                        "Handler: " + handleKey
                    );
                }
                else
                {
                    _isSingle = handler.IsSingle;
                }
                handler.Dispose();
            }
            else
            {
                if (_isOverride)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[LuaTrace][RegisterEventHandler] Attempt to override nonexistant event handler: " +
                        objectHandle.ObjectId + ", " +
                        "Package: " + _packageName + ", " +
                        "Handler: " + handleKey + ", " +
                        "EventType: " + _eventType + ", " +
                        "Identifier: " + _eventIdentifier
                    );
                    return;
                }
            }

            var newHandler = new LuaEventHandler(this.AssignedLuaVM, _luaSource, _packageName, _eventType, _eventIdentifier, _luaFunction, _isSingle);
            newHandler.CallStack = this.AssignedLuaVM.GetVMStackTrace();

            if (GameplayModule.ServerInstance.Settings.LogLevel == SourceLevels.All)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[LuaTrace][RegisterEventHandler] " +
                    "Object: " + ObjectHelpers.GetCreationTemplate(objectHandle) + ", " +
                    "Source: " + _luaSource + ", " + newHandler.ToString());
            }

            handlerList[handleKey] = newHandler;
            this.UpdateModelRegisteredHandlers();
        }

        internal void RegisterLuaEventHandler(String _luaSource, LuaEventType _eventType, String _eventIdentifier, LuaFunction _luaFunction, Boolean _isSingle )
        {
            RegisterLuaEventHandler(this.AssignedLuaVM.GetVMCurrentPackage().Substring(1), _luaSource, _eventType, _eventIdentifier, _luaFunction, _isSingle, false);
        }

        /// <summary>
        /// Unregisters the event handler matching the package, source, event type and identifier.
        /// </summary>
        /// <param name="_packageName">Package name, the current package is used if empty.</param>
        /// <param name="_luaSource">Module the handler belongs to.</param>
        /// <param name="_eventType">Event type.</param>
        /// <param name="_eventIdentifier">Event identifier.</param>
        internal void UnregisterLuaEventHandler(String _packageName, String _luaSource, LuaEventType _eventType, String _eventIdentifier)
        {
            if (_packageName == null || _packageName == "")
            {
                _packageName = this.AssignedLuaVM.GetVMCurrentPackage().Substring(1);
            }

            if (_eventIdentifier == null)
            {
                _eventIdentifier = "";
            }
            LuaEventKey eventKey = new LuaEventKey { EventType = _eventType, EventIdentifier = _eventIdentifier };

            Dictionary<HandlerKey, LuaEventHandler> handlerList;
            if (eventHandlers.TryGetValue(eventKey, out handlerList))
            {
                HandlerKey handleKey = new HandlerKey { ModuleName = _luaSource, PackageName = _packageName };
                LuaEventHandler handler = null;
                if (!handlerList.TryGetValue(handleKey, out handler) &&                       // If false (we didn't find a handler for this exact package) 
                    !_packageName.StartsWith("default:"))                                     // And we didn't look in default:
                {
                    //Try again with "default" value
                    handleKey = new HandlerKey { ModuleName = _luaSource, PackageName = "default:" + _packageName };
                    handlerList.TryGetValue(handleKey, out handler);
                }

                if (handler == null) return;

                handler.Dispose();
                handlerList.Remove(handleKey);
                if (!handlerList.Any())
                {
                    //If this is the last handler we need to remove it
                    eventHandlers.Remove(eventKey);
                }
                this.UpdateModelRegisteredHandlers();
            }
        }

        internal void UnregisterLuaEventHandler(LuaEventHandler handler)
        {
            LuaEventKey eventKey = new LuaEventKey { EventType = handler.EventType, EventIdentifier = handler.EventIdentifier };

            Dictionary<HandlerKey, LuaEventHandler> handlerList;
            if (eventHandlers.TryGetValue(eventKey, out handlerList))
            {
                HandlerKey handleKey = new HandlerKey { ModuleName = handler.ModuleName, PackageName = handler.PackageName };

                if (!handlerList.ContainsKey(handleKey) && !handler.PackageName.StartsWith("default:"))
                {
                    //Try again with "default" value
                    handleKey = new HandlerKey { ModuleName = handler.ModuleName, PackageName = "default:" + handler.PackageName };
                }

                if ( !handlerList.ContainsKey(handleKey) )
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[LuaTrace][UnregisterEventHandler] No matching handler found " +
                        "Object: " + objectHandle.ObjectId + ", " +
                        "Package: " + handler.PackageName + ", " +
                        "Event: " + eventKey
                    );
                    return;
                }
                handler.Dispose();
                handlerList.Remove(handleKey);

                if (!handlerList.Any())
                {
                    //If this is the last handler we need to remove it
                    eventHandlers.Remove(eventKey);
                }
                this.UpdateModelRegisteredHandlers();
            }
        }

		/// <summary>
		/// Remove all scheduled events matching params from the list
		/// </summary>
		/// <param name="_eventType"></param>
		/// <param name="_eventIdentifier"></param>
		/// <returns></returns>
		internal Boolean RemoveMatchingEvents(LuaEventType _eventType, String _eventIdentifier)
		{
			switch(_eventType)
			{
			case LuaEventType.Timer: ///<When a timer identified by _eventIdentifier has expired >
            case LuaEventType.Arrived: ///<When this object has arrived _eventIdentifier States: moving >
            case LuaEventType.StopMoving: ///<When this object has stopped moving _eventIdentifier States: stopped >
				break;
			default:
				return false;
			}

			Boolean ret = false;
			int index = 0;

			IList<ScriptEngineScheduledEvent> events = scheduledEvents.Values;
			while (scheduledEvents.Count > 0 && index < scheduledEvents.Count)
			{
                if (events[index].Matches(_eventType, _eventIdentifier))
				{
					scheduledEvents.RemoveAt(index);
					ret = true;
					continue;
				}
				index++;
			}
			return ret;
		}

        /// <summary>
        /// Enumerate the LuaEventHandler that match the eventType and event identifier
        /// </summary>
        /// <param name="_eventType"></param>
        /// <param name="_eventIdentifier"></param>
        /// <returns></returns>
        internal IEnumerable<LuaEventHandler> GetMatchingHandlers(LuaEventType _eventType, String _eventIdentifier)
        {
            LuaEventKey eventKey = new LuaEventKey { EventType = _eventType, EventIdentifier = _eventIdentifier };
            Dictionary<HandlerKey, LuaEventHandler> handlerList;
            if (this.eventHandlers.TryGetValue(eventKey, out handlerList))
            {
                foreach (var handler in handlerList)
                {
                    yield return handler.Value;
                }
            }
        }

        /// <summary>
        /// This method is called internally to update the object model
        /// to the current state in this subsystem
        /// Right now, just confirming state of events
        /// </summary>
        internal void UpdateModelRegisteredHandlers()
        {
            //Make a copy of the keys
            HashSet<LuaEventKey> keys = new HashSet<LuaEventKey>(this.eventHandlers.Keys);

            this.ExecuteComponentUpdate(new UpdateRegisteredHandlers()
            {
                RegisteredHandlers = keys
            });
        }

        internal void EnqueueScriptAction(LuaScriptAction _scriptAction, Boolean _forceAsync = false)
        {
            if (_forceAsync)
            {
                scriptActions.Enqueue(_scriptAction);
            }
            else
            {
                //Save off original call time
                var oldTime = this.AssignedLuaVM.ObjectFrameTimeMS;
                LuaVM.ActiveScriptComponents.Push(this);
                this.AssignedLuaVM.ObjectFrameTimeMS = ShardsSimulationTime.TimeMS;
                ExecuteAction(_scriptAction);
                LuaVM.ActiveScriptComponents.Pop();
                this.AssignedLuaVM.ObjectFrameTimeMS = oldTime;
            }
        }

		/// <summary>
		/// Clears all registered event handlers
		/// </summary>
		internal void ClearEventHandlers()
		{
			foreach(var typePair in eventHandlers)
			{
				foreach(var identifier in typePair.Value)
				{
					identifier.Value.Dispose();
				}
				typePair.Value.Clear();
			}
			eventHandlers.Clear();
		}

        internal void UnregisterModuleEventHandlers(String _moduleName)
        {
            var emptyHandlerLists = new List<LuaEventKey>();
            foreach (var eventKey in eventHandlers.Keys.ToArray()) //Call ToArray so we don't modify keys
            {
                foreach (var handler in eventHandlers[eventKey].Where(h => h.Value.SourceMatches(_moduleName)).ToList())
                {
                    handler.Value.Dispose();
                    eventHandlers[eventKey].Remove(handler.Key);
                }

                if (!eventHandlers[eventKey].Any())
                {
                    emptyHandlerLists.Add(eventKey);
                }
            }
            emptyHandlerLists.ForEach(key => eventHandlers.Remove(key));
        }

        #region Subscription Stuff

        /// <summary>
        /// Adds a database subscription
        /// </summary>
        /// <param name="_subscriptionIdentifier">The name by which this subscription will be known</param>
        /// <param name="_searcher">The searcher used to find objects</param>
        /// <param name="_updateFreqMS">The minimum time between updates in MS</param>
        internal void AddSubscription(String _subscriptionIdentifier, ObjectDatabaseSearch.ObjectSearcher _searcher, UInt32 _updateFreqMS)
        {
            ulong objId = this.ObjectHandle.ObjectId;
            ObjectDatabaseSubscription obj = new ObjectDatabaseSubscription(_searcher, this.objectHandle, _updateFreqMS);

            obj.EnterViewCallback = delegate(ThreadSafeObjectHandle enterObj)
            {
                this.EnqueueScriptAction(new LuaEventAction(LuaEventType.EnterView, _subscriptionIdentifier, new LuaArgs(
                    LuaTableItem.Create<LuaGameObj>(new LuaGameObj(enterObj.ObjectId))
                )), false);
            };
            obj.LeaveViewCallback = delegate(ThreadSafeObjectHandle leaveObj)
            {
                this.EnqueueScriptAction(new LuaEventAction(LuaEventType.LeaveView, _subscriptionIdentifier, new LuaArgs(
                    LuaTableItem.Create<LuaGameObj>(new LuaGameObj(leaveObj.ObjectId))
                )), false);
            };

            subscriptions[_subscriptionIdentifier] = obj;
        }

        /// <summary>
        /// Removes an existing database subscription
        /// </summary>
        /// <param name="_subscriptionIdentifier">Name of subscription</param>
        internal void RemoveSubscription(String _subscriptionIdentifier)
        {
            subscriptions.Remove(_subscriptionIdentifier);
        }

        /// <summary>
        /// Updates an existing database subscription immediately.
        /// </summary>
        /// <param name="_subscriptionIdentifier">Name of subscription</param>
        internal void UpdateSubscription(String _subscriptionIdentifier)
        {
            if (subscriptions.ContainsKey(_subscriptionIdentifier))
            {
                subscriptions[_subscriptionIdentifier].Update(ShardsSimulationTime.TimeMS);
            }
        }

        internal Boolean HasSubscription(String _subscriptionIdentifier)
        {
            return subscriptions.ContainsKey(_subscriptionIdentifier);
        }

        /// <summary>
        /// Gets a list of known objects for the subscription
        /// </summary>
        /// <param name="_subscriptionIdentifier"></param>
        /// <returns></returns>
        internal IEnumerable<ThreadSafeObjectHandle> GetKnownObjects(String _subscriptionIdentifier)
        {
            //Check if we have a subscription with that name
            if (subscriptions.ContainsKey(_subscriptionIdentifier))
            {
                foreach (var obj in subscriptions[_subscriptionIdentifier].KnownObjects)
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Removes all subscriptions
        /// </summary>
        internal void ClearSubscriptions()
        {
            subscriptions.Clear();
        }

        #endregion

        /// <summary>
        /// Executes a component update on a given remote object using the ObjectInstance
        /// that owns this component as context
        /// </summary>
        /// <param name="_targetObject">The remote ObjectId</param>
        /// <param name="_request">The update request</param>
        /// <returns>If true the request was made, otherwise not</returns>
        internal bool ExecuteComponentUpdate(ThreadSafeObjectHandle _targetObject, ComponentModelUpdateRequest _request)
        {
            return this.parentRef.ExecuteComponentUpdate(_targetObject, _request);
        }

        /// <summary>
        /// Wrapper around the ExecuteComponent update method
        /// Allows us not to worry about passing null for the _targetObject parameter each
        /// time we call the method
        /// </summary>
        /// <param name="_request"></param>
        /// <returns></returns>
        internal bool ExecuteComponentUpdate(ComponentModelUpdateRequest _request)
        {
            return this.parentRef.ExecuteComponentUpdate(_request, null);
        }

        #region Message Handlers
            
            /// <summary>
            /// Used to enqueue loading modules on running objects
            /// </summary>
            /// <param name="_message"></param>
            void HandleAttachModuleRequest(SubmoduleMessage _message)
            {
                AttachModuleRequest request = _message as AttachModuleRequest;
                //Make sure the module we've been asked to add wasn't already
                //added
                Boolean hasModule = false;
                this.objectHandle.ExecuteReadOnly<ScriptEngineModel>(delegate(ScriptEngineModel model)
                {
                    hasModule = model.AttachedModules.Contains(request.ModuleName);
                });
                if (hasModule)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[ScriptEngineComponent::HandleAttachModuleRequest] "
                        + "Object already has Module: " + request.ModuleName + " attached");
                    return;
                }

                //Enqueue the script action to load this module
                this.EnqueueScriptAction(new LuaLoadModuleAction(request.ModuleName, request.ModuleInitializer, true));
            }
            /// <summary>
            /// Used to enqueue unloading modules and detachment of objects
            /// </summary>
            /// <param name="_message"></param>
            void HandleDetachModuleRequest(SubmoduleMessage _message)
            {
                var moduleName = (_message as DetachModuleRequest).ModuleName;
                //Make sure the module we've been asked to remove was added to begin with
                Boolean hasModule = false;
                this.objectHandle.ExecuteReadOnly<ScriptEngineModel>(delegate(ScriptEngineModel model)
                {
                    hasModule = model.AttachedModules.Contains(moduleName);
                });
                if (!hasModule)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Warning, "[ScriptEngineComponent::HandleDetachModuleRequest] "
                        + "Object does not have Module: " + moduleName + " attached");
                    return;
                }

                //Enqueue the script action to unload this module
                this.EnqueueScriptAction(new LuaUnloadModuleAction(moduleName), true);
            }
            /// <summary>
            /// Used to enqueue unload then reload of a module on an object
            /// </summary>
            /// <param name="_message"></param>
            void HandleReloadModuleRequest(SubmoduleMessage _message)
            {
                var moduleName = (_message as ReloadModuleRequest).ModuleName;
                Boolean hasModule = false;
                this.objectHandle.ExecuteReadOnly<ScriptEngineModel>(delegate(ScriptEngineModel model)
                {
                    hasModule = model.AttachedModules.Contains(moduleName);
                });
                if (!hasModule)
                    return; //Module is not attached don't need to do anything, we will load the new copy next time.

                //Enqueue the script action
                this.EnqueueScriptAction(new LuaReloadModuleAction(moduleName));
            }
            void HandleAddScheduledEventRequest(SubmoduleMessage _message)
            {
                var request = _message as AddScheduledEventRequest;

                var newEvent = request.Event;

                //If the StartTimeMS is 0 we don't need to put it
                //in the heap at all, we can just execute it now
                if (newEvent.StartTimeMS == 0 && !request.ForceAsync)
                {
                    if (this.RemoveMatchingEvents(newEvent.EventType, newEvent.EventIdentifier))
                    {
                        this.ExecuteComponentUpdate(new DelScheduledEvent() 
                        { 
                            EventType = newEvent.EventType, EventIdentifier = newEvent.EventIdentifier 
                        });
                    }
                    newEvent.Execute(this);
                    return; //Don't continue
                }

                this.EnqueueScheduledEvent(newEvent, request.ForceAsync);

                //Update the model to include this scheduled event, unless it already ran
                if (scheduledEvents.IndexOfValue(newEvent) >= 0)
                this.ExecuteComponentUpdate(new AddScheduledEvent()
                {
                    ScheduledEvent = newEvent
                });
            }
            void HandleDelScheduledEventRequest(SubmoduleMessage _message)
            {
                var request = _message as DelScheduledEventRequest;

                if (this.RemoveMatchingEvents(request.EventType, request.EventIdentifier))
                {
                    this.ExecuteComponentUpdate(new DelScheduledEvent()
                    {
                        EventType = request.EventType,
                        EventIdentifier = request.EventIdentifier
                    });
                }
            }
            void HandleSpawnObjectResponse(SubmoduleMessage _message)
            {
                var request = _message as SpawnObjectResponse;

                //Use bool success as the first arg in a new LuaArgs then all args passed from the CreateObject call
                LuaArgs eventArgs = LuaArgs.Concat(
                    new LuaArgs(LuaTableItem.Create<bool>(request.Success), LuaTableItem.Create<LuaGameObj>(new LuaGameObj(request.ObjectId))),
                    request.ExtraEventArgs
                );

                //Enqueue an actionfor the spawnObject message
                this.EnqueueScriptAction(new LuaEventAction(LuaEventType.CreatedObject, request.EventIdentifier, eventArgs));
            }
            void HandleDestroyObjectResponse(SubmoduleMessage _message)
            {
                var request = _message as DestroyObjectResponse;

                //Use bool success as the first arg in a new LuaArgs then all args passed from the CreateObject call
                LuaArgs eventArgs = LuaArgs.Concat(
                     new LuaArgs(LuaTableItem.Create<bool>(request.Success)),
                     request.ExtraEventArgs
                );

                //Enqueue an actionfor the destroyObject message
                this.EnqueueScriptAction(new LuaEventAction(LuaEventType.DestroyedObject, request.EventIdentifier, eventArgs));
            }
            void HandleGlobalVarWriteRequest(SubmoduleMessage _message)
            {
                var request = _message as GlobalVarWriteRequest;

                if (request.Event.LuaFunctionRef != null)
                {
                    //Create a lua table that represents the data for this var
                    //If the the global var doesn't exist, just create and empty table... something just trying to create a new gv record
                    var var = GameplayModule.ServerInstance.GlobalVars.GetGlobalVar(request.Event.RecordName);
                    LuaTable varData = null;

                    if (var != null)
                    {
                        varData = var.ToLuaTable(AssignedLuaVM);
                    }

                    if (varData == null)
                        varData = AssignedLuaVM.NewLuaTable();

                    //Function to call when write is done (on lua thread)
                    Action<Object[]> finishedWrite = delegate(Object[] result)
                    {
                        bool writeSuccess = false;

                        //Did we get a valid result?
                        if (result != null && result.Length > 0 && result[0] is bool)
                            writeSuccess = (bool)result[0];

                        //Call the globalvar write complete function
                        GameplayModule.ServerInstance.GlobalVars.CompleteWrite(request.Event.RecordName, writeSuccess, new LuaTableProxy(varData));
                        this.EnqueueScriptAction(new LuaEventAction(LuaEventType.GlobalVarUpdateResult, request.Event.RecordName, new LuaArgs(LuaTableItem.Create(writeSuccess))));
                    };

                    //Enqueue a lua call to execute the event function
                    LuaCall call = new LuaCall(objectHandle, request.Event.ModuleName, request.Event.LuaFunctionRef, new object[] { varData }, finishedWrite);
                    this.EnqueueScriptAction(call);
                }
            }
        #endregion

        internal void EnqueueScheduledEvent(ScriptEngineScheduledEvent _event, Boolean _forceAsync = false)
        {
            if (!_forceAsync && ShardsSimulationTime.TimeMS >= _event.StartTimeMS)
            {
                _event.Execute(this);
                return;
            }
            RemoveMatchingEvents(_event.EventType, _event.EventIdentifier);
            scheduledEvents.Add(_event.StartTimeMS, _event);
        }


        public static readonly TimeSpan c_DefaultUpdateSpeed = TimeSpan.FromMilliseconds(100); ///< max 10fps
        public static readonly TimeSpan c_ContainedUpdateSpeed = TimeSpan.FromMilliseconds(250); ///< 4FPS for when we are contained
        public static readonly TimeSpan c_PlayerUpdateSpeed = TimeSpan.FromMilliseconds(25);  ///< 40FPS for player objects, allows us to do smoother object view stuff
    }
}
