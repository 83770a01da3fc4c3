/*
 * Replaces the client's list of legions with the one sent by the server and records the total
 * count. Execute clears NetLegionInfoDataList, adds each legion from the message, stores Total as
 * LegionTotal, and then calls SetLegionList.
 */
using System.Collections.Generic;
using Gameplay.Legion;
using RenterelSDK;


namespace Gameplay.Net
{
    public sealed class MSG_Lg_Clt_LegionListData : IMessage
    {

        private NORSANIX.Lg_Clt_LegionListData m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.LgCltLegionListData; }
        }
        public NORSANIX.Lg_Clt_LegionListData mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.Lg_Clt_LegionListData();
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
            m_PB = NORSANIX.Lg_Clt_LegionListData.Parser.ParseFrom (data, offset, length);
        }

        /// <summary>
        /// Reads m_PB directly, so Import must run before Execute.
        /// </summary>
        public override void Execute(NetClient client)
        {
            // Cleared before refilling, so the list holds only this message's legions. An empty
            // List leaves it empty, and LegionTotal is still set.
            LegionManager.Instance.NetLegionInfoDataList.Clear();
            foreach (var legion in m_PB.List)
            {
                LegionManager.Instance.NetLegionInfoDataList.Add(legion);
            }
            // Casting to int turns values above int.MaxValue negative.
            LegionManager.Instance.LegionTotal = (int)m_PB.Total;
            // Runs after the list and the total are set, since it is called with no arguments.
            LegionManager.Instance.SetLegionList();
        }
    }
}
