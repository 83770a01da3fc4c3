/*
 * Wraps a NORSANIX.B_Clt_LegionBattlefieldHexes message. Execute passes its Z, X and Camp fields
 * to OldLegionBattleManager.UpdateHexes. Import and Export move it to and from protobuf bytes.
 */
using Gameplay.LegionBattle;
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattlefieldHexes : IMessage
{
    private NORSANIX.B_Clt_LegionBattlefieldHexes m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattlefieldHexes;

    /// <summary>
    /// Lazily creates an empty message, so callers never see null.
    /// </summary>
    public NORSANIX.B_Clt_LegionBattlefieldHexes mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattlefieldHexes();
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
            // The placeholder text includes the MSGID so an empty wrapper can still be identified
            // in logs.
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        // Parses the slice from offset for length bytes.
        m_PB = NORSANIX.B_Clt_LegionBattlefieldHexes.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // Order is Z, X, Camp. Defaults are forwarded if nothing was imported.
        Singlenton<OldLegionBattleManager>.Instance.UpdateHexes(mPB.Z, mPB.X, mPB.Camp);
    }
}
