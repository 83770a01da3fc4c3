/// <summary>Analytics events: here they go to the log.</summary>
public partial class BIManager : Singlenton<BIManager>
{
    public void TrackEvent(string eventName, string key, object value) => DebugUtil.Log("BI {0} {1}={2}", eventName, key, value);
}
