// The legion messages that had no wrapper and carry state: my applications, losing my legion,
// and the mercenary market. Their state goes to LegionManager.
using Gameplay.Legion;
using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    public sealed class MSG_G_Clt_ActorLegion : PbMessage<G_Clt_ActorLegion>
    { public override MSGID ID => MSGID.GCltActorLegion; public override void Execute(NetClient client) => LegionManager.Instance.SetMyApplies(mPB); }

    public sealed class MSG_Lg_Clt_LoseLegion : PbMessage<Lg_Clt_LoseLegion>
    { public override MSGID ID => MSGID.LgCltLoseLegion; public override void Execute(NetClient client) => LegionManager.Instance.LoseLegion(); }

    /// <summary>My legion's hiring post: its cost, the hired mercenaries and the applicants.</summary>
    public sealed class MSG_Lg_Clt_LegionMercenaryDatas : PbMessage<Lg_Clt_LegionMercenaryDatas>
    { public override MSGID ID => MSGID.LgCltLegionMercenaryDatas; public override void Execute(NetClient client) => LegionManager.Instance.MercenaryDatas = mPB; }

    /// <summary>The legions that hire, in the asked order.</summary>
    public sealed class MSG_Lg_Clt_LegionMercenaryHireDatas : PbMessage<Lg_Clt_LegionMercenaryHireDatas>
    { public override MSGID ID => MSGID.LgCltLegionMercenaryHireDatas; public override void Execute(NetClient client) => LegionManager.Instance.HireDatas = mPB; }

    /// <summary>The signed-up mercenaries, in the asked order.</summary>
    public sealed class MSG_Lg_Clt_LegionMercenarySignUpDatas : PbMessage<Lg_Clt_LegionMercenarySignUpDatas>
    { public override MSGID ID => MSGID.LgCltLegionMercenarySignUpDatas; public override void Execute(NetClient client) => LegionManager.Instance.SignUpDatas = mPB; }

    public sealed class MSG_Lg_Clt_LegionMercenarySearch : PbMessage<Lg_Clt_LegionMercenarySearch>
    { public override MSGID ID => MSGID.LgCltLegionMercenarySearch; public override void Execute(NetClient client) => LegionManager.Instance.SearchedMercenary = mPB.Data; }
}
