/*
 * Wraps the NORSANIX.Clt_Gt_Handshake protobuf message under its MSGID. It converts the message to
 * and from bytes, and Execute has an empty body.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_Gt_Handshake : IMessage
{
    private NORSANIX.Clt_Gt_Handshake m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltGtHandshake;

    /// <summary>
    /// Never null: an empty message is created on first read.
    /// </summary>
    public NORSANIX.Clt_Gt_Handshake mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_Gt_Handshake();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // CalculateSize gives the exact array length.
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
        // Discards the previous message and parses the slice.
        m_PB = NORSANIX.Clt_Gt_Handshake.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
