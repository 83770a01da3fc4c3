using System.Collections.Generic;
using System.Linq;
using Framework.EventManager;
using Gameplay.Common;
using Gameplay.Net;
using NORSANIX;
using PhxhSDK;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Legion
{
    /// <summary>A legion as the screens edit it: the fields of MSG_LegionData / Lg_Clt_LegionBase.</summary>
    public sealed class Legion
    {
        public uint ID;
        public string Name = "";
        public int Level;
        /// <summary>The head icon's id (a value of GLConfig legion.LegionHeadList).</summary>
        public int HeadIndex;
        public List<int> TabIdxList = new List<int>();
        public int MemberCount;
        public int MinActorLevel;
        public LegionExamineType ExamineType;
        public int ManifestoID;
        public uint CommanderID;

        public Legion() { }

        public Legion(Legion other)
        {
            (ID, Name, Level, HeadIndex, MemberCount) = (other.ID, other.Name, other.Level, other.HeadIndex, other.MemberCount);
            (MinActorLevel, ExamineType, ManifestoID, CommanderID) = (other.MinActorLevel, other.ExamineType, other.ManifestoID, other.CommanderID);
            TabIdxList = new List<int>(other.TabIdxList);
        }

        public Legion(MSG_LegionData pb)
        {
            (ID, Name, Level, HeadIndex, MemberCount) = (pb.Id, pb.Name, (int)pb.Level, (int)pb.IconId, (int)pb.MemberCount);
            (MinActorLevel, ExamineType, ManifestoID) = ((int)pb.MinActorLevel, (LegionExamineType)pb.ExamineType, (int)pb.ManifestoId);
            TabIdxList = pb.TagIds.Select(t => (int)t).ToList();
        }

        public MSG_LegionData ToNet()
        {
            var pb = new MSG_LegionData
            {
                Id = ID, Name = Name ?? "", Level = (uint)Level, IconId = (uint)HeadIndex, MemberCount = (uint)MemberCount,
                MinActorLevel = (uint)MinActorLevel, ExamineType = (uint)ExamineType, ManifestoId = (uint)ManifestoID,
            };
            pb.TagIds.AddRange(TabIdxList.Select(t => (uint)t));
            return pb;
        }
    }

    /// <summary>The player's own mercenary sign-up and the legion that hired them (Lg_Clt_LegionMercenaryActor).</summary>
    public sealed class MercenaryActor
    {
        public int SignUpCost;
        public MercenarySignUpStatus SignUpStatus;
        public uint HireLegionID;
        public string HireLegionName;
        public int HireLegionLevel;
        public int HireLegionHead;
    }

    /// <summary>
    /// The legion (guild) side of the player: the legion list, my legion with its members and
    /// applications, my own applications, the mercenary market, and the settings save. The Lg_Clt
    /// handlers fill the Net* lists and call the Set* methods, which build the state from them.
    /// </summary>
    public sealed class LegionManager : Singlenton<LegionManager>, IInitable
    {
        // What the handlers fill (the last push of each kind).
        public readonly List<MSG_LegionActorData> NetLegionApplyDataList = new List<MSG_LegionActorData>();
        public readonly List<MSG_LegionData> NetLegionInfoDataList = new List<MSG_LegionData>();
        public readonly List<MSG_LegionActorData> NetLegionMemberList = new List<MSG_LegionActorData>();
        public Lg_Clt_LegionBase NetLegionBaseData;
        public int LegionTotal;

        // What the game reads.
        public readonly List<Legion> LegionList = new List<Legion>();
        /// <summary>The list holds every legion the server counts.</summary>
        public bool LegionListIsAll;
        /// <summary>My legion (ID 0: none).</summary>
        public Legion MyLegion = new Legion();
        public readonly Dictionary<uint, MSG_LegionActorData> MyLegionMembers = new Dictionary<uint, MSG_LegionActorData>();
        public readonly Dictionary<uint, MSG_LegionActorData> MyLegionApplyMembers = new Dictionary<uint, MSG_LegionActorData>();
        /// <summary>My applications to legions, by legion id (G_Clt_ActorLegion).</summary>
        public readonly Dictionary<uint, MSG_Lg_Clt_ApplyData> MyApplyList = new Dictionary<uint, MSG_Lg_Clt_ApplyData>();
        public MercenaryActor MyMercenaryActor;
        public Lg_Clt_LegionMercenaryDatas MercenaryDatas;
        public Lg_Clt_LegionMercenaryHireDatas HireDatas;
        public Lg_Clt_LegionMercenarySignUpDatas SignUpDatas;
        public MSG_MercenarySignUpData SearchedMercenary;

        bool _saving;

        // A joined legion is announced with no data: ask for it.
        public void Init() => EventManager.Instance.Register(EventManager.EventName.JoinedLegionChange, ReqMyLegionInfo);
        public void Release() => EventManager.Instance.Unregister(EventManager.EventName.JoinedLegionChange, ReqMyLegionInfo);

        public void SetLegionList()
        {
            LegionList.Clear();
            LegionList.AddRange(NetLegionInfoDataList.Select(pb => new Legion(pb)));
            LegionListIsAll = LegionList.Count >= LegionTotal;
        }

        /// <summary>My legion's base data; its arrival (no legion before) or a save's answer raises ActLegionUpdateSuccess.</summary>
        public void SetMyLegionBase()
        {
            var pb = NetLegionBaseData;
            bool arrived = MyLegion.ID == 0;
            MyLegion = new Legion
            {
                ID = pb.Id, Name = pb.Name, Level = (int)pb.Level, HeadIndex = (int)pb.IconId, MinActorLevel = (int)pb.MinActorLevel,
                ExamineType = (LegionExamineType)pb.ExamineType, ManifestoID = (int)pb.ManifestoId, CommanderID = pb.RegimentalCommanderId,
                TabIdxList = pb.TagIds.Select(t => (int)t).ToList(), MemberCount = MyLegionMembers.Count,
            };
            if (!_saving && !arrived) return;
            _saving = false;
            EventManager<EventName>.Instance.Send(EventName.ActLegionUpdateSuccess);
        }

        /// <summary>My legion's entry in the legion list follows my legion's base data.</summary>
        public void CorrectMyLegion()
        {
            int i = LegionList.FindIndex(l => l.ID == MyLegion.ID);
            if (i >= 0) LegionList[i] = new Legion(MyLegion);
        }

        /// <summary>A full push replaces the members; a partial one updates them and drops the deleted.</summary>
        public void SetMyLegionMembers(bool isAll)
        {
            Merge(MyLegionMembers, NetLegionMemberList, isAll, m => m.IsDelete != 0);
            MyLegion.MemberCount = MyLegionMembers.Count;
        }

        /// <summary>The pushed applications are taken in; an examined one leaves the list.</summary>
        public void SetMyLegionApplyMembers(bool isAll)
        {
            Merge(MyLegionApplyMembers, NetLegionApplyDataList, isAll, m => m.ExamineStatus != (uint)LegionExamineStatus.LgNone);
            NetLegionApplyDataList.Clear();
        }

        static void Merge(Dictionary<uint, MSG_LegionActorData> into, List<MSG_LegionActorData> pushed, bool isAll, System.Func<MSG_LegionActorData, bool> gone)
        {
            if (isAll) into.Clear();
            foreach (var m in pushed)
                if (gone(m)) into.Remove(m.ActorId);
                else into[m.ActorId] = m;
        }

        public void SetMyApplies(G_Clt_ActorLegion pb)
        {
            if (pb.IsAll) MyApplyList.Clear();
            foreach (var apply in pb.Apply) MyApplyList[apply.LegionId] = apply;
        }

        /// <summary>I left or was dismissed: my legion and its lists are gone.</summary>
        public void LoseLegion()
        {
            MyLegion = new Legion();
            MyLegionMembers.Clear();
            MyLegionApplyMembers.Clear();
            _saving = false;
            EventManager<EventName>.Instance.Send(EventName.LoseLegion);
        }

        public void InitMercenaryActor() => MyMercenaryActor ??= new MercenaryActor();

        public void ReqMyLegionInfo() => NetManager.Instance.SendMessage(NetManager.Instance.GetMessage(MSGID.CltLgGetMyLegionInfo));

        /// <summary>Sends the edited legion; the base data that comes back ends the save (ActLegionUpdateSuccess).</summary>
        public void ReqSaveLegionInfo(Legion legion)
        {
            var msg = (MSG_Clt_Lg_UpdateLegion)NetManager.Instance.GetMessage(MSGID.CltLgUpdateLegion);
            msg.mPB.Info = legion.ToNet();
            _saving = true;
            NetManager.Instance.SendMessage(msg);
        }

        static LegionConfig Config => GLConfig.Inst.legion;

        public static List<string> GetHeadIconList() => Config.LegionHeadList.Select(id => GetLegionHeadPath(id, false)).ToList();
        public static string GetLegionHeadPath(int headIndex, bool isSmall) => string.Format(isSmall ? Config.LegionHeadSmallPath : Config.LegionHeadPath, headIndex);
        /// <summary>The head id at a position of the head list.</summary>
        public static int GetHeadIndex(int listIdx) => listIdx >= 0 && listIdx < Config.LegionHeadList.Count ? Config.LegionHeadList[listIdx] : 0;
        /// <summary>The position of a head id in the head list (0 when it is not there).</summary>
        public static int GetHeadListIdx(int headIndex) => System.Math.Max(0, Config.LegionHeadList.IndexOf(headIndex));

        public string GetLegionManifestoStr(int idx) => CommonUtils.GetLocalizeText("legion_manifesto_" + idx);

        /// <summary>Another manifesto than the current one, at random.</summary>
        public int GetRandomManifestoIdx(int current)
        {
            int count = Config.LegionManifestoCount;
            if (count < 2) return current;
            int next = UnityEngine.Random.Range(1, count);
            return current >= 1 && next >= current ? next + 1 : next;
        }
    }
}
