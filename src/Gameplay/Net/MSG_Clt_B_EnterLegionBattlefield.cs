/*
 * Wraps the NORSANIX.Clt_B_EnterLegionBattlefield protobuf message under its MSGID. Fields are set
 * through mPB and turned into bytes by Export, and Execute has an empty body.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_EnterLegionBattlefield : IMessage
{
    /// <summary>
    /// Remains null until mPB is first read or Import assigns it.
    /// </summary>
    private NORSANIX.Clt_B_EnterLegionBattlefield m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBEnterLegionBattlefield;

    public NORSANIX.Clt_B_EnterLegionBattlefield mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_EnterLegionBattlefield();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // CalculateSize fixes the array length, so the returned bytes are exactly the encoded
        // message.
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
        m_PB = NORSANIX.Clt_B_EnterLegionBattlefield.Parser.ParseFrom(data, offset, length);
    }

    /// <summary>
    /// Receiving this message triggers nothing on the client.
    /// </summary>
    public override void Execute(NetClient client)
    {
    }
}
