/*
 * Receives legion join applications from the server and adds them to LegionManager's application
 * list. Execute appends each applicant, passes the IsAll flag to the manager, and then raises
 * LegionApplyListChange.
 */
using Gameplay.Net;
using RenterelSDK;
using Gameplay.Social;
using Gameplay.Legion;


namespace Gameplay.Net
{
    public sealed class MSG_Lg_Clt_LegionApply : IMessage
    {

        private NORSANIX.Lg_Clt_LegionApply m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.LgCltLegionApply; }
        }
        public NORSANIX.Lg_Clt_LegionApply mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.Lg_Clt_LegionApply();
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
            m_PB = NORSANIX.Lg_Clt_LegionApply.Parser.ParseFrom (data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            // Entries are appended without first clearing NetLegionApplyDataList, so applicants
            // from earlier messages stay in the list. An empty ApplyMembers adds nothing.
            foreach (var legionActor in m_PB.ApplyMembers)
            {
                LegionManager.Instance.NetLegionApplyDataList.Add(legionActor);
            }

            // Both branches pass IsAll through unchanged. The call comes after the list is filled,
            // so the manager sees the new entries when it runs.
            if (m_PB.IsAll)
            {
                LegionManager.Instance.SetMyLegionApplyMembers(true);
            }
            else
            {
                LegionManager.Instance.SetMyLegionApplyMembers(false);
            }

            // Raised last, once the list and the flag are both updated.
            EventManager.Instance.Send(EventManager.EventName.LegionApplyListChange);
        }
    }
}
