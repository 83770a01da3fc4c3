// The given wrappers of these ids (Gameplay/Net/<class>.cs) are out of the build until the managers
// their handlers feed exist (legion, old legion battle, PvP, refund punish); meanwhile the pool
// decodes these messages and applies nothing. They stand in the enclosing namespace, so a given
// class, once in the build, is the one NetManager finds (delete its line here then).
using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay
{
    public sealed class MSG_B_Clt_LegionBattlefieldBuildingScore : Net.PbMessage<B_Clt_LegionBattlefieldBuildingScore> { public override MSGID ID => MSGID.BCltLegionBattlefieldBuildingScore; }
    public sealed class MSG_B_Clt_LegionBattlefieldBuildingUpdate : Net.PbMessage<B_Clt_LegionBattlefieldBuildingUpdate> { public override MSGID ID => MSGID.BCltLegionBattlefieldBuildingUpdate; }
    public sealed class MSG_B_Clt_LegionBattlefieldCombatEnd : Net.PbMessage<B_Clt_LegionBattlefieldCombatEnd> { public override MSGID ID => MSGID.BCltLegionBattlefieldCombatEnd; }
    public sealed class MSG_B_Clt_LegionBattlefieldCombatStart : Net.PbMessage<B_Clt_LegionBattlefieldCombatStart> { public override MSGID ID => MSGID.BCltLegionBattlefieldCombatStart; }
    public sealed class MSG_B_Clt_LegionBattlefieldHexes : Net.PbMessage<B_Clt_LegionBattlefieldHexes> { public override MSGID ID => MSGID.BCltLegionBattlefieldHexes; }
    public sealed class MSG_B_Clt_LegionBattlefieldInfo : Net.PbMessage<B_Clt_LegionBattlefieldInfo> { public override MSGID ID => MSGID.BCltLegionBattlefieldInfo; }
    public sealed class MSG_B_Clt_LegionCombatRecords : Net.PbMessage<B_Clt_LegionCombatRecords> { public override MSGID ID => MSGID.BCltLegionCombatRecords; }
    public sealed class MSG_G_Clt_PvpInformation : Net.PbMessage<G_Clt_PvpInformation> { public override MSGID ID => MSGID.GCltPvpInformation; }
    public sealed class MSG_G_Clt_PvpRecords : Net.PbMessage<G_Clt_PvpRecords> { public override MSGID ID => MSGID.GCltPvpRecords; }
    public sealed class MSG_G_Clt_RefundPunish : Net.PbMessage<G_Clt_RefundPunish> { public override MSGID ID => MSGID.GCltRefundPunish; }
    public sealed class MSG_Lg_Clt_LegionApply : Net.PbMessage<Lg_Clt_LegionApply> { public override MSGID ID => MSGID.LgCltLegionApply; }
    public sealed class MSG_Lg_Clt_LegionBase : Net.PbMessage<Lg_Clt_LegionBase> { public override MSGID ID => MSGID.LgCltLegionBase; }
    public sealed class MSG_Lg_Clt_LegionListData : Net.PbMessage<Lg_Clt_LegionListData> { public override MSGID ID => MSGID.LgCltLegionListData; }
    public sealed class MSG_Lg_Clt_LegionMember : Net.PbMessage<Lg_Clt_LegionMember> { public override MSGID ID => MSGID.LgCltLegionMember; }
    public sealed class MSG_Lg_Clt_LegionMercenaryActor : Net.PbMessage<Lg_Clt_LegionMercenaryActor> { public override MSGID ID => MSGID.LgCltLegionMercenaryActor; }
}
