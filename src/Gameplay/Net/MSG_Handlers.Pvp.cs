using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    /// <summary>The actor's PvP part: the saved defence layout comes back in Datas.</summary>
    public sealed class MSG_G_Clt_ActorPvp : PbMessage<G_Clt_ActorPvp>
    { public override MSGID ID => MSGID.GCltActorPvp; public override void Execute(NetClient client) => PVPManager.Instance.OnActorPvp(mPB); }
}
