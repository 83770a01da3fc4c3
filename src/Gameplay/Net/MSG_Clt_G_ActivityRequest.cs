/*
 * Wraps the NORSANIX.Clt_G_ActivityRequest protobuf message under its MSGID. Fields are set
 * through mPB and encoded by Export, and Execute has no body.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_G_ActivityRequest : IMessage
{
    private NORSANIX.Clt_G_ActivityRequest m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltGActivityRequest;

    /// <summary>
    /// Creates an empty message on first access.
    /// </summary>
    public NORSANIX.Clt_G_ActivityRequest mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_G_ActivityRequest();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The buffer is sized exactly to the encoded message.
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
        // Parses only length bytes from offset.
        m_PB = NORSANIX.Clt_G_ActivityRequest.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
