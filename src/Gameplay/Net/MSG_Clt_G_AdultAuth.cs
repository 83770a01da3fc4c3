/*
 * Wraps the NORSANIX.Clt_G_AdultAuth protobuf message under its MSGID. Export encodes fields set
 * via mPB, and Execute has an empty body.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_G_AdultAuth : IMessage
{
    private NORSANIX.Clt_G_AdultAuth m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltGAdultAuth;

    /// <summary>
    /// Lazily creates an empty message, so it never returns null.
    /// </summary>
    public NORSANIX.Clt_G_AdultAuth mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_G_AdultAuth();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Exactly CalculateSize bytes are allocated.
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
        // Parses the slice; malformed bytes make the parser throw.
        m_PB = NORSANIX.Clt_G_AdultAuth.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
