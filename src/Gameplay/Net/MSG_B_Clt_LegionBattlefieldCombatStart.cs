/*
 * Decodes a NORSANIX.B_Clt_LegionBattlefieldCombatStart message. On Execute, it starts a fight in
 * OldLegionBattleManager using the message's Id, TimePass, Attack and Defence fields and the
 * building's Z/X position.
 */
using Gameplay.LegionBattle;
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattlefieldCombatStart : IMessage
{
    private NORSANIX.B_Clt_LegionBattlefieldCombatStart m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattlefieldCombatStart;

    /// <summary>
    /// Never returns null; the first read creates an empty message.
    /// </summary>
    public NORSANIX.B_Clt_LegionBattlefieldCombatStart mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattlefieldCombatStart();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The array size equals the encoded length.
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
        // Replaces any earlier message with the parsed slice.
        m_PB = NORSANIX.B_Clt_LegionBattlefieldCombatStart.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // Six fields are forwarded in the order Id, TimePass, Attack, Defence, BuildingPosZ,
        // BuildingPosX, so Z comes before X.
        Singlenton<OldLegionBattleManager>.Instance.FightStart(mPB.Id, mPB.TimePass, mPB.Attack, mPB.Defence,
            mPB.BuildingPosZ, mPB.BuildingPosX);
    }
}
