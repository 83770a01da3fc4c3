/*
 * Wraps the NORSANIX.Clt_Gt_Heartbeat protobuf message under its MSGID. Export encodes it, Import
 * decodes it, and Execute does nothing.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_Gt_Heartbeat : IMessage
{
    private NORSANIX.Clt_Gt_Heartbeat m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltGtHeartbeat;

    /// <summary>
    /// Creates an empty message on first access, so fields can be set immediately.
    /// </summary>
    public NORSANIX.Clt_Gt_Heartbeat mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_Gt_Heartbeat();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Sized exactly to the encoded message.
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
        // Replaces any earlier message with the parsed slice.
        m_PB = NORSANIX.Clt_Gt_Heartbeat.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
