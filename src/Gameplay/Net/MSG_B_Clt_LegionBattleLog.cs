/*
 * Wraps the NORSANIX.B_Clt_LegionBattleLog protobuf message behind IMessage and tags it with its
 * MSGID so it can be turned into bytes and back. Execute has an empty body, so decoding one
 * changes no client state.
 */
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattleLog : IMessage
{
    /// <summary>
    /// Stays null until either mPB is read or Import runs; ToString reports that null state.
    /// </summary>
    private NORSANIX.B_Clt_LegionBattleLog m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattleLog;

    /// <summary>
    /// Creates an empty message on first read, so fields can be set without an earlier Import.
    /// </summary>
    public NORSANIX.B_Clt_LegionBattleLog mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattleLog();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // CalculateSize gives the exact encoded length, so WriteTo fills the array with no spare
        // bytes at the end.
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
        m_PB = NORSANIX.B_Clt_LegionBattleLog.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
