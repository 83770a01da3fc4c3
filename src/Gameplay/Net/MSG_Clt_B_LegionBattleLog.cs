/*
 * Wraps the NORSANIX.Clt_B_LegionBattleLog protobuf message under its MSGID. It moves the message
 * to and from bytes with Export and Import, and Execute does nothing.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_LegionBattleLog : IMessage
{
    private NORSANIX.Clt_B_LegionBattleLog m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBLegionBattleLog;

    /// <summary>
    /// Returns a new empty message on first access.
    /// </summary>
    public NORSANIX.Clt_B_LegionBattleLog mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_LegionBattleLog();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Sized exactly by CalculateSize.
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
        // Discards the previous message and parses the given slice.
        m_PB = NORSANIX.Clt_B_LegionBattleLog.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
