/*
 * Wraps the NORSANIX.Clt_B_SelectLegionBattleTeam protobuf message under its MSGID. Fields set via
 * mPB are encoded by Export, and Execute has an empty body.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_SelectLegionBattleTeam : IMessage
{
    private NORSANIX.Clt_B_SelectLegionBattleTeam m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBSelectLegionBattleTeam;

    /// <summary>
    /// The first read creates an empty message, so mPB is never null.
    /// </summary>
    public NORSANIX.Clt_B_SelectLegionBattleTeam mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_SelectLegionBattleTeam();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The array holds exactly the encoded bytes.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        if (m_PB == null)
        {
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        // Replaces any held message; invalid bytes cause the parser to throw.
        m_PB = NORSANIX.Clt_B_SelectLegionBattleTeam.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
