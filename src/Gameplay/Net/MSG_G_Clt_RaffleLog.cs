/*
 * Turns a raffle log message from the server into a list of RaffleLogData and broadcasts that list
 * as an event payload. Import parses the bytes into the wrapped message, and Execute reads it
 * entry by entry. Nothing is stored on a manager.
 */
using System.Collections.Generic;
using Framework;
using RenterelSDK;

namespace Gameplay.Net
{
    public sealed class MSG_G_Clt_RaffleLog:IMessage
    {

        private NORSANIX.G_Clt_RaffleLog m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.GCltRaffleLog; }
        }
        public NORSANIX.G_Clt_RaffleLog mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.G_Clt_RaffleLog();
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
            m_PB = NORSANIX.G_Clt_RaffleLog.Parser.ParseFrom (data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            // Reads through mPB, so if Import never ran, the lazy getter supplies an empty message
            // and an empty list is sent.
            List<RaffleLogData> logs = new List<RaffleLogData>();
            for (int i = 0; i < mPB.Datas.Count; i++)
            {
                NORSANIX.MSG_RaffleData data = mPB.Datas[i];
                // Copies only the item id, time and number, so any other fields of the entry are
                // dropped.
                RaffleLogData log = new RaffleLogData()
                {
                    itemId = data.ItemId,
                    time = data.Time,
                    no = data.No
                };
                logs.Add(log);
            }
            // Each call sends a freshly built list, so later messages do not change a list that
            // listeners already hold.
            EventManager.Instance.Send<List<RaffleLogData>>(EventManager.EventName.OnRaffleLogsCame, logs);
        }
    }
}
