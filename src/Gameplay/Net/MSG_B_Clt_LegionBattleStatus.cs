/*
 * Decodes the NORSANIX.B_Clt_LegionBattleStatus protobuf message. When executed, it logs the
 * battle status and broadcasts it as a BattleBegin event through the EventManager singleton.
 * Export can also serialize the message back to bytes.
 */
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattleStatus : IMessage
{
    /// <summary>
    /// Null until mPB is read or Import replaces it.
    /// </summary>
    private NORSANIX.B_Clt_LegionBattleStatus m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattleStatus;

    public NORSANIX.B_Clt_LegionBattleStatus mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattleStatus();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // The array is sized to the exact encoded length.
        var result = new byte[mPB.CalculateSize()];
        var stream = new CodedOutputStream(result);
        mPB.WriteTo(stream);
        return result;
    }

    public override string ToString()
    {
        // Tests the field rather than mPB, so printing never creates an empty message.
        if (m_PB == null)
        {
            return $"message {ID} is null";
        }

        return m_PB.ToString();
    }

    public override void Import(byte[] data, int offset, int length)
    {
        // Any earlier message is discarded; the library throws if the bytes in the slice are not a
        // valid message.
        m_PB = NORSANIX.B_Clt_LegionBattleStatus.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // Reads m_PB directly rather than through mPB, so Import must have run before Execute.
        DebugUtil.LogG($"LegionBattle ---CurLegionBattleStatus:{m_PB.Status}", nameof(Execute));
        // The raw Status value is the event payload, and it is sent to BattleBegin listeners
        // whatever that status is.
        Singlenton<EventManager<Framework.EventManager.EventName>>.Instance
            .Send(Framework.EventManager.EventName.BattleBegin, m_PB.Status);
    }
}
