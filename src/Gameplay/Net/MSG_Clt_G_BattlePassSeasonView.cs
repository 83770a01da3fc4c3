/*
 * Wraps the NORSANIX.Clt_G_BattlePassSeasonView protobuf message under its MSGID. Fields set via
 * mPB are serialized by Export, and Execute takes no action.
 */
using Google.Protobuf;

namespace Gameplay.Net;

public sealed class MSG_Clt_G_BattlePassSeasonView : IMessage
{
    private NORSANIX.Clt_G_BattlePassSeasonView m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.CltGBattlePassSeasonView;

    /// <summary>
    /// The first access creates an empty message.
    /// </summary>
    public NORSANIX.Clt_G_BattlePassSeasonView mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.Clt_G_BattlePassSeasonView();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The array is exactly as long as the encoded message.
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
        // Replaces any earlier message, reading length bytes from offset.
        m_PB = NORSANIX.Clt_G_BattlePassSeasonView.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
    }
}
