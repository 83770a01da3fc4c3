/*
 * Wraps the NORSANIX.Clt_B_GetLegionBattleTeams protobuf message under its MSGID. Fields are
 * filled via mPB and encoded with Export, and Execute does nothing.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_GetLegionBattleTeams : IMessage
{
    /// <summary>
    /// Null until mPB is read or Import assigns it.
    /// </summary>
    private NORSANIX.Clt_B_GetLegionBattleTeams m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBGetLegionBattleTeams;

    public NORSANIX.Clt_B_GetLegionBattleTeams mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_GetLegionBattleTeams();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // CalculateSize gives the exact buffer length WriteTo needs.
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
        // Replaces any earlier message; malformed bytes make the parser throw.
        m_PB = NORSANIX.Clt_B_GetLegionBattleTeams.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
