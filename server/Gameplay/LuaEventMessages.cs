/*
 * Declares the messages that add or remove scheduled script events and write global variables,
 * each a SubmoduleMessage that holds only data.
 */
#region

using CoreUtil;

#endregion

namespace Gameplay
{
    #region OPERATION REQUESTS

    public class AddScheduledEventRequest : SubmoduleMessage
    {
        public ScriptEngineScheduledEvent Event;

        /// <summary>
        /// Defaults to false, so async scheduling is forced only when a caller sets this flag.
        /// </summary>
        public bool ForceAsync = false;
    }

    public class GlobalVarWriteRequest : SubmoduleMessage
    {
        public GlobalVarWriteEvent Event;
    }

    public class DelScheduledEventRequest : SubmoduleMessage
    {
        public LuaEventType EventType;
        public string EventIdentifier;
    }

    #endregion
}
