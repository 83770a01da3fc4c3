/*
 * Wraps the shop red-dot notice from the server. Import still parses the payload, but Execute
 * reads none of its fields and only raises OnGetShopRedDot.
 */
using Gameplay.Net;
using RenterelSDK;

namespace Gameplay.Net
{
    public sealed class MSG_G_Clt_ShopRedDot : IMessage
    {

        private NORSANIX.G_Clt_ShopRedDot m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.GCltShopRedDot; }
        }
        public NORSANIX.G_Clt_ShopRedDot mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.G_Clt_ShopRedDot();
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
            m_PB = NORSANIX.G_Clt_ShopRedDot.Parser.ParseFrom (data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            // The event carries no payload, so listeners get no data from this message, whatever
            // it contained.
            EventManager.Instance.Send(EventManager.EventName.OnGetShopRedDot);
        }
    }
}
