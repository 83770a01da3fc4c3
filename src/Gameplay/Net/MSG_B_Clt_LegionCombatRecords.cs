/*
 * Wraps a NORSANIX.B_Clt_LegionCombatRecords message. Execute hands its Datas collection to
 * OldLegionBattleManager.InitReportData. Import and Export handle the protobuf byte form.
 */
using Gameplay.LegionBattle;
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionCombatRecords : IMessage
{
    private NORSANIX.B_Clt_LegionCombatRecords m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionCombatRecords;

    /// <summary>
    /// Returns a fresh empty message if none has been imported.
    /// </summary>
    public NORSANIX.B_Clt_LegionCombatRecords mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionCombatRecords();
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
        // Discards the previous message.
        m_PB = NORSANIX.B_Clt_LegionCombatRecords.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // Passes the Datas collection itself, not a copy. An unimported wrapper passes an empty
        // collection.
        Singlenton<OldLegionBattleManager>.Instance.InitReportData(mPB.Datas);
    }
}
