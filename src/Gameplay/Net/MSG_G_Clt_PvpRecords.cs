/*
 * Decodes the list of PVP records from the server and rebuilds the client's record cache from it.
 * Import parses the bytes, and Execute converts each entry into a PVPRecord and then raises a
 * refresh event.
 */
using Framework;
using RenterelSDK;

namespace Gameplay.Net
{
    public sealed class MSG_G_Clt_PvpRecords:IMessage
    {

        private NORSANIX.G_Clt_PvpRecords m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.GCltPvpRecords; }
        }
        public NORSANIX.G_Clt_PvpRecords mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.G_Clt_PvpRecords();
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
            m_PB = NORSANIX.G_Clt_PvpRecords.Parser.ParseFrom(data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            // Assigns a new list instead of clearing the old one, so code still holding the
            // previous Records list keeps its old entries. An empty Datas leaves Records as an
            // empty list.
            PVPManager.Instance.Records = new global::System.Collections.Generic.List<PVPRecord>();
            foreach(var item in m_PB.Datas)
            {
                PVPManager.Instance.Records.Add(new PVPRecord(item));
            }
            // Sent only after the list is fully built, so listeners read the complete set.
            EventManager.Instance.Send(Framework.EventManager.EventName.OnPvpRecordsRefreshed);
        }
    }
}
