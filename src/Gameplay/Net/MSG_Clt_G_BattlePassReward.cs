/*
 * Wraps the NORSANIX.Clt_G_BattlePassReward protobuf message under its MSGID. It encodes with
 * Export and decodes with Import, and Execute does nothing.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_G_BattlePassReward : IMessage
{
    /// <summary>
    /// Null until mPB is read or Import sets it.
    /// </summary>
    private NORSANIX.Clt_G_BattlePassReward m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltGBattlePassReward;

    public NORSANIX.Clt_G_BattlePassReward mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_G_BattlePassReward();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Buffer length matches the encoded size exactly.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        // Reads the field directly, so printing does not create a message.
        if (m_PB == null)
        {
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        m_PB = NORSANIX.Clt_G_BattlePassReward.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
