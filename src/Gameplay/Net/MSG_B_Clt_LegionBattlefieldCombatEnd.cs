/*
 * Wraps a NORSANIX.B_Clt_LegionBattlefieldCombatEnd message. Execute hands the whole decoded
 * message to OldLegionBattleManager.FightOver rather than unpacking fields.
 */
using Gameplay.LegionBattle;
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattlefieldCombatEnd : IMessage
{
    /// <summary>
    /// Set either by Import or by the first read of mPB.
    /// </summary>
    private NORSANIX.B_Clt_LegionBattlefieldCombatEnd m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattlefieldCombatEnd;

    public NORSANIX.B_Clt_LegionBattlefieldCombatEnd mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattlefieldCombatEnd();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Exact-size buffer from CalculateSize.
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
        // Assigns a new object, so a message already handed to FightOver is not altered by a later
        // Import on this wrapper.
        m_PB = NORSANIX.B_Clt_LegionBattlefieldCombatEnd.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // Passes the message object itself through mPB, so an unimported wrapper hands over an
        // empty message.
        Singlenton<OldLegionBattleManager>.Instance.FightOver(mPB);
    }
}
