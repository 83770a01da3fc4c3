/*
 * Wraps the NORSANIX.Clt_B_LegionBattleCaptainOrder protobuf message under its MSGID. It encodes
 * the message with Export and decodes it with Import, and Execute has an empty body.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_LegionBattleCaptainOrder : IMessage
{
    private NORSANIX.Clt_B_LegionBattleCaptainOrder m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBLegionBattleCaptainOrder;

    /// <summary>
    /// Lazily creates an empty message, so fields can be set before any Import.
    /// </summary>
    public NORSANIX.Clt_B_LegionBattleCaptainOrder mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_LegionBattleCaptainOrder();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The buffer is exactly as long as the encoded message.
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
        // Reads only the slice from offset for length bytes.
        m_PB = NORSANIX.Clt_B_LegionBattleCaptainOrder.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
