// The given wrappers of these ids (Gameplay/Net/<class>.cs) are out of the build until the managers
// their handlers feed exist (legion, old legion battle, PvP, refund punish); meanwhile the pool
// decodes these messages and applies nothing. They stand in the enclosing namespace, so a given
// class, once in the build, is the one NetManager finds (delete its line here then).
using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay
{
    public sealed class MSG_G_Clt_PvpInformation : Net.PbMessage<G_Clt_PvpInformation> { public override MSGID ID => MSGID.GCltPvpInformation; }
    public sealed class MSG_G_Clt_PvpRecords : Net.PbMessage<G_Clt_PvpRecords> { public override MSGID ID => MSGID.GCltPvpRecords; }
    public sealed class MSG_G_Clt_RefundPunish : Net.PbMessage<G_Clt_RefundPunish> { public override MSGID ID => MSGID.GCltRefundPunish; }
}
