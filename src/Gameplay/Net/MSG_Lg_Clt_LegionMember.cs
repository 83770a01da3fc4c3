/*
 * Replaces the client's member list for the player's legion with the members sent by the server.
 * Execute logs the message, clears LegionManager's NetLegionMemberList, refills it from Members,
 * and then calls SetMyLegionMembers with the IsAll flag.
 */
using Gameplay.Net;
using RenterelSDK;
using Gameplay.Legion;


namespace Gameplay.Net
{
    public sealed class MSG_Lg_Clt_LegionMember : IMessage
    {

        private NORSANIX.Lg_Clt_LegionMember m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.LgCltLegionMember; }
        }
        public NORSANIX.Lg_Clt_LegionMember mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.Lg_Clt_LegionMember();
                return m_PB;
            }
        }
        public override byte[] Export()
        {
            byte[] data = new byte[mPB.CalculateSize()];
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
            m_PB = NORSANIX.Lg_Clt_LegionMember.Parser.ParseFrom(data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            DebugUtil.LogG("LegionMember PB:" + m_PB?.ToString(), ", LegionMember PB isALl " + m_PB.IsAll);
            // memberList refers to the manager's own list, so Clear and Add change that list in
            // place.
            var memberList = LegionManager.Instance.NetLegionMemberList;

            // Cleared first, unlike the application list, so members from an earlier message do
            // not remain. An empty Members leaves the list empty.
            memberList.Clear();
            foreach (var member in m_PB.Members)
            {
                memberList.Add(member);
            }
            // Called after the list is filled, so the manager works on the new members.
            LegionManager.Instance.SetMyLegionMembers(m_PB.IsAll);
        }
    }
}
