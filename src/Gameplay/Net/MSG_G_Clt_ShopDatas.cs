/*
 * Applies one shop's data from the server to the matching local shop. Execute looks the shop up by
 * the message's ShopId, passes the whole message to that shop's RefreshShop, and then raises
 * ShopDataCame.
 */
using Gameplay.Net;
using RenterelSDK;


namespace Gameplay.Net
{
    public sealed class MSG_G_Clt_ShopDatas : IMessage
    {

        private NORSANIX.G_Clt_ShopDatas m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.GCltShopDatas; }
        }
        public NORSANIX.G_Clt_ShopDatas mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.G_Clt_ShopDatas();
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
            m_PB = NORSANIX.G_Clt_ShopDatas.Parser.ParseFrom (data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            DebugUtil.Log("MSG_G_Clt_ShopDatas Execute");
            // Uses m_PB directly, so Import must have run before Execute.
            var shop = Actor.Instance.Shop.GetShop(m_PB.ShopId);
            shop.RefreshShop(m_PB);

            // Raised after RefreshShop returns, so listeners see the refreshed shop state.
            EventManager.Instance.Send(EventManager.EventName.ShopDataCame);
        }
    }
}
