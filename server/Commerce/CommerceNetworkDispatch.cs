// Stands in for the client of the commerce (in-game store) service, which can't be had here:
// every request is refused.
using System.Diagnostics;
using CoreUtil;

namespace Commerce
{
    public static class CommerceNetworkDispatch
    {
        public static void InitCommerceDispatch()
        {
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[Commerce] No commerce service: store requests are refused.");
        }

        /// <summary>Always refused; returns false.</summary>
        public static bool SendCommerceRequest(CommerceRequestType _type, string _uuid, string _sessionId, object[] _args = null)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Warning, "[Commerce] Refused " + _type + " request " + _uuid + " from session " + _sessionId);
            return false;
        }
    }
}
