/*
 * Decodes a NORSANIX.B_Clt_LegionBattlefieldInfo message. On Execute, it writes a debug line and
 * then sets both legion scores in OldLegionBattleManager. Export and Import convert the message to
 * and from protobuf bytes.
 */
using Gameplay.LegionBattle;
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattlefieldInfo : IMessage
{
    private NORSANIX.B_Clt_LegionBattlefieldInfo m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattlefieldInfo;

    /// <summary>
    /// Creates an empty message on first access.
    /// </summary>
    public NORSANIX.B_Clt_LegionBattlefieldInfo mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattlefieldInfo();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The buffer length matches CalculateSize exactly.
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
        // Replaces whatever message was held before.
        m_PB = NORSANIX.B_Clt_LegionBattlefieldInfo.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // The log line carries no field values, only the fact that a score update arrived.
        OldLegionBattleManager.Debug($"服务器更新军团战得分数据");
        // LegionAScore and LegionBScore are cast to int and passed in that order, A first.
        Singlenton<OldLegionBattleManager>.Instance.UpdateScore((int)mPB.LegionAScore, (int)mPB.LegionBScore);
    }
}
