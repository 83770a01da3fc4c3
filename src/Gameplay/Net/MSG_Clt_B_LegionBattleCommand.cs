/*
 * Wraps the NORSANIX.Clt_B_LegionBattleCommand protobuf message under its MSGID. Fields are set
 * through mPB and serialized by Export, and Execute takes no action.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_B_LegionBattleCommand : IMessage
{
    /// <summary>
    /// Stays null until first read through mPB or set by Import.
    /// </summary>
    private NORSANIX.Clt_B_LegionBattleCommand m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltBLegionBattleCommand;

    public NORSANIX.Clt_B_LegionBattleCommand mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_B_LegionBattleCommand();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Array length equals the encoded size, leaving no trailing bytes.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        // Checking the field avoids creating a message while printing.
        if (m_PB == null)
        {
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        m_PB = NORSANIX.Clt_B_LegionBattleCommand.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
