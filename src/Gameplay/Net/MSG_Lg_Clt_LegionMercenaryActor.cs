/*
 * Copies the player's mercenary sign-up details and hiring legion details from the server into
 * LegionManager's MyMercenaryActor. Execute first calls InitMercenaryActor. It then writes the
 * cost, status, hiring legion id, name, level and icon one by one.
 */
using Gameplay.Net;
using RenterelSDK;
using Gameplay.Social;
using Gameplay.Legion;


namespace Gameplay.Net
{
    public sealed class MSG_Lg_Clt_LegionMercenaryActor : IMessage
    {

        private NORSANIX.Lg_Clt_LegionMercenaryActor m_PB;
        public override FENRATIA.MSGID ID
        {
            get { return FENRATIA.MSGID.LgCltLegionMercenaryActor; }
        }
        public NORSANIX.Lg_Clt_LegionMercenaryActor mPB
        {
            get
            {
                if (m_PB == null)
                    m_PB = new NORSANIX.Lg_Clt_LegionMercenaryActor();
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
            m_PB = NORSANIX.Lg_Clt_LegionMercenaryActor.Parser.ParseFrom (data, offset, length);
        }

        /// <summary>
        /// Reads m_PB directly, so Import must have run before Execute.
        /// </summary>
        public override void Execute(NetClient client)
        {
            // Called before any field is written, so every assignment below goes to the
            // MyMercenaryActor that exists after this call.
            LegionManager.Instance.InitMercenaryActor();
            // The casts convert the message's numeric fields to int. The status is cast to
            // MercenarySignUpStatus, which keeps an unknown value as a bare number.
            LegionManager.Instance.MyMercenaryActor.SignUpCost = (int)m_PB.SignUpCost;
            LegionManager.Instance.MyMercenaryActor.SignUpStatus = (NORSANIX.MercenarySignUpStatus)m_PB.SignUpStatus;
            LegionManager.Instance.MyMercenaryActor.HireLegionID = m_PB.HireLegionId;
            LegionManager.Instance.MyMercenaryActor.HireLegionName = m_PB.HireLegionName;
            LegionManager.Instance.MyMercenaryActor.HireLegionLevel = (int)m_PB.HireLegionLevel;
            // The legion's icon field is stored under the name HireLegionHead.
            LegionManager.Instance.MyMercenaryActor.HireLegionHead = (int)m_PB.HireLegionIcon;
        }
    }
}
