/*
 * Stores the player's own legion base data from the server and updates legion and legion-battle
 * state from it. Execute logs the message and hands it to LegionManager. It then sets the current
 * battle sign status on OldLegionBattleManager and finally calls CorrectMyLegion.
 */
using RenterelSDK;
using Gameplay.Legion;


namespace Gameplay.Net
{
    public sealed class MSG_Lg_Clt_LegionBase : IMessage
    {

        private NORSANIX.Lg_Clt_LegionBase m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.LgCltLegionBase; }
        }
        public NORSANIX.Lg_Clt_LegionBase mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.Lg_Clt_LegionBase();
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
            m_PB = NORSANIX.Lg_Clt_LegionBase.Parser.ParseFrom (data, offset, length);
        }

        public override void Execute(NetClient client)
        {
            DebugUtil.LogG("LegionBase:" + m_PB?.ToString(), "Execute");
            // m_PB is read here without a null check, so Import must have run first.
            DebugUtil.LogG("MyLegion ID: " + m_PB.Id, "Execute");
            DebugUtil.LogG("ExamineType: " + m_PB.ExamineType, "Execute");

            // The message object itself is stored, and SetMyLegionBase is then called with no
            // arguments, so this assignment has to come first.
            LegionManager.Instance.NetLegionBaseData = m_PB;

            LegionManager.Instance.SetMyLegionBase();

            DebugUtil.LogG(string.Format("LegionBase, BattleStatus:{0}", (NORSANIX.LegionBattleSignStatus)m_PB.LegionBattleSignStatus), "Execute");
            // The numeric field is cast to the LegionBattleSignStatus enum. A value with no
            // matching enum member is kept as a bare number.
            Gameplay.LegionBattle.OldLegionBattleManager.Instance.CurBattleLegionBattleSignStatus = (NORSANIX.LegionBattleSignStatus)m_PB.LegionBattleSignStatus;

            // Runs last, after both the base data and the battle sign status are in place.
            LegionManager.Instance.CorrectMyLegion();
        }
    }
}
