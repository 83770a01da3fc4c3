/*
 * Wraps the NORSANIX.Clt_B_EnterLegionBattlefieldOk protobuf message under its MSGID. It can be
 * filled through mPB, encoded by Export or decoded by Import, and Execute does nothing.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_EnterLegionBattlefieldOk : IMessage
{
    private NORSANIX.Clt_B_EnterLegionBattlefieldOk m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBEnterLegionBattlefieldOk;

    /// <summary>
    /// The first read creates an empty message, so setting fields needs no prior Import.
    /// </summary>
    public NORSANIX.Clt_B_EnterLegionBattlefieldOk mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_EnterLegionBattlefieldOk();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Sized to the exact encoded length.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        // Uses the field so printing does not create a message.
        if (m_PB == null)
        {
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        // Replaces any held message.
        m_PB = NORSANIX.Clt_B_EnterLegionBattlefieldOk.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
