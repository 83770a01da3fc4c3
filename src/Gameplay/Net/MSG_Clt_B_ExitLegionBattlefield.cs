/*
 * Wraps the NORSANIX.Clt_B_ExitLegionBattlefield protobuf message under its MSGID. It converts the
 * message to and from bytes, and Execute has no body.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_ExitLegionBattlefield : IMessage
{
    private NORSANIX.Clt_B_ExitLegionBattlefield m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBExitLegionBattlefield;

    /// <summary>
    /// Never null: creates an empty message on first access.
    /// </summary>
    public NORSANIX.Clt_B_ExitLegionBattlefield mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_ExitLegionBattlefield();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The array has exactly CalculateSize bytes.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        if (m_PB == null)
        {
            // Returned when no message was ever created or imported.
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        // Parses length bytes starting at offset.
        m_PB = NORSANIX.Clt_B_ExitLegionBattlefield.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
