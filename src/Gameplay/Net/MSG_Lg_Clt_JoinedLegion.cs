/*
 * Wraps the joined-legion notice from the server. The payload is parsed on Import, but Execute
 * ignores it and only raises JoinedLegionChange, so the message works as a bare signal.
 */
using RenterelSDK;
using Gameplay.Legion;


namespace Gameplay.Net
{
    public sealed class MSG_Lg_Clt_JoinedLegion : IMessage
    {

        private NORSANIX.Lg_Clt_JoinedLegion m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.LgCltJoinedLegion; }
        }
        public NORSANIX.Lg_Clt_JoinedLegion mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.Lg_Clt_JoinedLegion();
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
            m_PB = NORSANIX.Lg_Clt_JoinedLegion.Parser.ParseFrom (data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            // No state changes before the event, so listeners get only the notification.
            EventManager.Instance.Send(EventManager.EventName.JoinedLegionChange);
        }
    }
}
