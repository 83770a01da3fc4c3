/*
 * Wraps a legion log message from the server. Import parses the bytes into the wrapped message,
 * and Export and ToString work on it. Execute has an empty body, so receiving this message changes
 * no client state and raises no event.
 */
using Gameplay.Net;
using RenterelSDK;
using Gameplay.Social;
using Gameplay.Legion;


namespace Gameplay.Net
{
    public sealed class MSG_Lg_Clt_LegionLog : IMessage
    {

        private NORSANIX.Lg_Clt_LegionLog m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.LgCltLegionLog; }
        }
        public NORSANIX.Lg_Clt_LegionLog mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.Lg_Clt_LegionLog();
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
            m_PB = NORSANIX.Lg_Clt_LegionLog.Parser.ParseFrom (data, offset, length);
        }

        /// <summary>
        /// Nothing is read from m_PB here, so Execute completes even if Import never ran.
        /// </summary>
        public override void Execute(NetClient client)
        {
        }
    }
}
