/*
 * Wraps the NORSANIX.Clt_B_SetLegionBattleTeamLock protobuf message under its MSGID. It encodes
 * with Export and decodes with Import, and Execute does nothing.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_SetLegionBattleTeamLock : IMessage
{
    /// <summary>
    /// Null until mPB is read or Import assigns a parsed message.
    /// </summary>
    private NORSANIX.Clt_B_SetLegionBattleTeamLock m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBSetLegionBattleTeamLock;

    public NORSANIX.Clt_B_SetLegionBattleTeamLock mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_SetLegionBattleTeamLock();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // CalculateSize sets the exact array length for WriteTo.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        // Printing an untouched wrapper yields the placeholder text, not an empty message.
        if (m_PB == null)
        {
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        m_PB = NORSANIX.Clt_B_SetLegionBattleTeamLock.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
