// An activity's data as the server sends it (id, start and end time, status, sign-in or task
// part): IActivity names it ActivityInfo.
global using ActivityInfo = NORSANIX.MSG_ActorActivity;

namespace cfg.ActorCfg
{
    /// <summary>An activity's config row (IActivity.GetDataActivity); nothing reads its fields yet.</summary>
    public class DataActivity { }
}
