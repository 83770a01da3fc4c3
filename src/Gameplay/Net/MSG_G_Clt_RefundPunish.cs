/*
 * Decodes refund punishment data from the server and applies it through RefundPunishManager.
 * Execute copies the level, amount, product list and countdown end time into a RefundPunishData,
 * logs it, and hands it to the manager.
 */
using System.Collections.Generic;
using Framework;
using RenterelSDK;

namespace Gameplay.Net
{
    public sealed class MSG_G_Clt_RefundPunish : IMessage
    {
        private NORSANIX.G_Clt_RefundPunish m_PB;

        public override FENRATIA.MSGID ID => FENRATIA.MSGID.GCltRefundPunish;

        public NORSANIX.G_Clt_RefundPunish mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.G_Clt_RefundPunish();
                return m_PB;
            }
        }

        public override byte[] Export()
        {
            byte[] data = new byte[mPB.CalculateSize()];
            mPB.WriteTo(new Google.Protobuf.CodedOutputStream(data));
            return data;
        }

        public override void Import(byte[] data, int offset, int length)
        {
            m_PB = NORSANIX.G_Clt_RefundPunish.Parser.ParseFrom(data, offset, length);
        }

        public override string ToString()
        {
            if (m_PB == null)
                return string.Format("message {0} is null", ID);
            return m_PB.ToString();
        }

        /// <summary>
        /// Reads through mPB, so without a prior Import the values come from an empty message and
        /// the product count logs as 0.
        /// </summary>
        public override void Execute(NetClient client)
        {
            DebugUtil.LogP("products:" + mPB.Products.Count.ToString(),"Execute");
            // The products are copied into a new List<string>, so the data object does not share
            // the message's repeated field.
            RefundPunishData data = new RefundPunishData
            {
                level = mPB.Level,
                amount = mPB.Amount,
                products = new List<string>(mPB.Products),
                countDownEndTime = mPB.CountdownEndTime
            };
            DebugUtil.LogP("收到退款惩戒数据："+data.ToString(), "Execute");
            // Applied after both log lines, so the logged values are the ones the manager
            // receives.
            RefundPunishManager.Instance.ApplyFromNetwork(data);
        }
    }
}
