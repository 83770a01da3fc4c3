/*
 * Defines the message base type, whose virtual members do nothing, and sealed wrappers that each
 * carry one generated protobuf message for a fixed ID. Each wrapper creates its protobuf object on
 * first access. Export serializes it into a byte array of exactly the encoded size, and Import
 * replaces it by parsing a byte slice. Execute pushes received data into OldLegionBattleManager,
 * and for the roster message also sends an event. Instances come from the NetManager pool and are
 * reused, so each Import discards whatever the previous one held.
 */
using FENRATIA;
using NORSANIX;
using PhxhSDK;
using Gameplay.LegionBattle;
using Gameplay.Bullet;

// 消息类，收发消息使用
namespace Gameplay.Net
{
    // 网络消息基类
    public class IMessage
    {
        // 返回消息ID
        public virtual FENRATIA.MSGID ID
        {
            // The base reports None and exports null; a subtype that does not override these gets
            // no ID and no bytes.
            get { return FENRATIA.MSGID.None; }
        }
        // 将消息导出到字节数组
        public virtual byte[] Export()
        {
            return null;
        }
        // 将字节数组导入本消息
        public virtual void Import(byte[] data, int offset, int length)
        {
        }
        // 执行消息
        public virtual void Execute(NetClient client)
        {
        }
    }

    /// <summary>
    /// Handles the legion battle roster: it rebuilds the manager's member, fight, wait and lock
    /// lists from the received members and mercenaries.
    /// </summary>
    public sealed class MSG_B_Clt_GetLegionBattleTeams : IMessage
    {
        /// <summary>
        /// Stays null until mPB is read or Import runs; ToString uses this null state to report an
        /// empty message.
        /// </summary>
        private NORSANIX.B_Clt_GetLegionBattleTeams m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltGetLegionBattleTeams; }
        }
        public NORSANIX.B_Clt_GetLegionBattleTeams mPB
        {
            get
            {
                // Lazy creation means mPB is never null, so Export and Execute work on an empty
                // default message even when nothing was imported.
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_GetLegionBattleTeams();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            // CalculateSize gives the exact encoded length, so the array is sized to hold the
            // serialized message with no spare bytes.
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            // Reads the field directly rather than mPB, so logging an unused message does not
            // create an empty protobuf object.
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            // The whole object is replaced rather than merged. If parsing fails, Google.Protobuf
            // throws InvalidProtocolBufferException before the assignment, and the previous
            // contents stay.
            m_PB = NORSANIX.B_Clt_GetLegionBattleTeams.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // infos is the manager's BattleMemberInfos list itself. All four lists are cleared
            // before refilling, so the roster reflects only this message.
            var infos = OldLegionBattleManager.Instance.BattleMemberInfos;
            infos.Clear();
            OldLegionBattleManager.Instance.FightMemberInfos.Clear();
            OldLegionBattleManager.Instance.WaitMemberInfos.Clear();
            OldLegionBattleManager.Instance.LockList.Clear();
            OldLegionBattleManager.Instance.MapID = (int)mPB.MapId;
            // Reading m_PB directly is safe here because the mPB access just above has already
            // created it if it was missing.
            OldLegionBattleManager.Instance.MyCamp = (NORSANIX.BattlefieldActorCamp)(int)m_PB.Camp;
            // Every member goes into BattleMemberInfos. LbtsOk members are also added to the fight
            // list and LbtsLock members to the wait list, and both of those go into LockList. Any
            // other status appears only in the full list.
            foreach (NORSANIX.MSG_LB_Member member in mPB.Members)
            {
                BattleMemberInfo mb = new BattleMemberInfo(member, false);
                infos.Add(mb);
                if (mb.TeamStatus == NORSANIX.LegionBattleTeamStatus.LbtsOk)
                {
                    OldLegionBattleManager.Instance.FightMemberInfos.Add(mb);
                    OldLegionBattleManager.Instance.LockList.Add(mb);
                }
                else if (mb.TeamStatus == NORSANIX.LegionBattleTeamStatus.LbtsLock)
                {
                    OldLegionBattleManager.Instance.WaitMemberInfos.Add(mb);
                    OldLegionBattleManager.Instance.LockList.Add(mb);
                }
            }
            // Mercenaries follow the same status rules as members but are built with the second
            // constructor argument set to true, and they are appended after all members.
            foreach (NORSANIX.MSG_LB_Member member in mPB.Mercenary)
            {
                BattleMemberInfo mb = new BattleMemberInfo(member, true);
                infos.Add(mb);
                if (mb.TeamStatus == NORSANIX.LegionBattleTeamStatus.LbtsOk)
                {
                    OldLegionBattleManager.Instance.FightMemberInfos.Add(mb);
                    OldLegionBattleManager.Instance.LockList.Add(mb);
                }
                else if (mb.TeamStatus == NORSANIX.LegionBattleTeamStatus.LbtsLock)
                {
                    OldLegionBattleManager.Instance.WaitMemberInfos.Add(mb);
                    OldLegionBattleManager.Instance.LockList.Add(mb);
                }
            }
            // Sorting happens only after every entry is added, and the event is sent last, so
            // listeners see complete, sorted lists.
            OldLegionBattleManager.Instance.SortFightMembers();
            OldLegionBattleManager.Instance.SortWaitMembers();
            OldLegionBattleManager.Instance.SortBattleMemberInfo();
            EventManager<Framework.EventManager.EventName>.Instance.Send(Framework.EventManager.EventName.LegionBattleMembers);
        }
    }
    public sealed class MSG_B_Clt_LegionBattleCaptainOrder : IMessage
    {
        private NORSANIX.B_Clt_LegionBattleCaptainOrder m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltLegionBattleCaptainOrder; }
        }
        public NORSANIX.B_Clt_LegionBattleCaptainOrder mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_LegionBattleCaptainOrder();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.B_Clt_LegionBattleCaptainOrder.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // The wire values are converted by integer casts into the camp and notice enums, and Z
            // is passed before X.
            OldLegionBattleManager.Instance.UpdateNotice((NORSANIX.BattlefieldActorCamp)(int)mPB.Camp, (int)mPB.Z, (int)mPB.X, (E_LegionBattleNotice)(int)mPB.OrderType);
        }
    }
    public sealed class MSG_B_Clt_LegionBattleEnd : IMessage
    {
        private NORSANIX.B_Clt_LegionBattleEnd m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltLegionBattleEnd; }
        }
        public NORSANIX.B_Clt_LegionBattleEnd mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_LegionBattleEnd();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.B_Clt_LegionBattleEnd.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // Forwards the winning camp, both legion records and the prize type to the manager in
            // a single call.
            OldLegionBattleManager.Instance.LegionBattleOver((NORSANIX.BattlefieldActorCamp)(int)mPB.WinCamp, mPB.LegionA, mPB.LegionB, mPB.PrizeType);
        }
    }
    public sealed class MSG_B_Clt_LegionBattlefield : IMessage
    {
        private NORSANIX.B_Clt_LegionBattlefield m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltLegionBattlefield; }
        }
        public NORSANIX.B_Clt_LegionBattlefield mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_LegionBattlefield();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.B_Clt_LegionBattlefield.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // Passes map ID, start time, time length and both legions; the map ID and length are
            // narrowed to int.
            OldLegionBattleManager.Instance.InitLegionData((int)mPB.MapId, mPB.StartTime, (int)mPB.TimeLength, mPB.LegionA, mPB.LegionB);
        }
    }
    public sealed class MSG_B_Clt_LegionBattlefieldActor : IMessage
    {
        private NORSANIX.B_Clt_LegionBattlefieldActor m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltLegionBattlefieldActor; }
        }
        public NORSANIX.B_Clt_LegionBattlefieldActor mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_LegionBattlefieldActor();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.B_Clt_LegionBattlefieldActor.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // The received actor collection is handed to the manager as it is.
            OldLegionBattleManager.Instance.InitActorData(mPB.Actors);
        }
    }
    public sealed class MSG_B_Clt_LegionBattlefieldActorCommand : IMessage
    {
        private NORSANIX.B_Clt_LegionBattlefieldActorCommand m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltLegionBattlefieldActorCommand; }
        }
        public NORSANIX.B_Clt_LegionBattlefieldActorCommand mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_LegionBattlefieldActorCommand();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.B_Clt_LegionBattlefieldActorCommand.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // Builds a text of path points pairing PathZ[i] with PathX[i]; the loop runs to
            // PathZ's count, so PathX must have at least that many entries or indexing throws.
            string str = string.Empty;
            for (int i = 0; i < mPB.PathZ.Count; i++)
            {
                str += string.Format("({0},{1}) ", mPB.PathZ[i], mPB.PathX[i]);
            }
        }
    }
    public sealed class MSG_B_Clt_LegionBattlefieldActorUpdate : IMessage
    {
        private NORSANIX.B_Clt_LegionBattlefieldActorUpdate m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltLegionBattlefieldActorUpdate; }
        }
        public NORSANIX.B_Clt_LegionBattlefieldActorUpdate mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_LegionBattlefieldActorUpdate();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.B_Clt_LegionBattlefieldActorUpdate.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // Logs through the manager's static Debug helper before applying the updates.
            OldLegionBattleManager.Debug("服务器更新军团战玩家数据");
            // Updates are applied one by one in received order, so a later entry for the same
            // actor is applied after an earlier one.
            foreach (NORSANIX.MSG_LB_ActorUpdate update in mPB.Actors)
            {
                OldLegionBattleManager.Instance.UpdateActorData(update);
            }
        }
    }
    public sealed class MSG_B_Clt_LegionBattlefieldBuilding : IMessage
    {
        private NORSANIX.B_Clt_LegionBattlefieldBuilding m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.BCltLegionBattlefieldBuilding; }
        }
        public NORSANIX.B_Clt_LegionBattlefieldBuilding mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.B_Clt_LegionBattlefieldBuilding();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            var data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }
        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }
        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.B_Clt_LegionBattlefieldBuilding.Parser.ParseFrom(data, offset, length);
        }
        public override void Execute(NetClient client)
        {
            // The received building collection is passed to the manager unchanged.
            OldLegionBattleManager.Instance.InitBuildingData(mPB.Buildings);
        }
    }
}
