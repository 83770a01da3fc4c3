/*
 * Carries a NORSANIX.B_Clt_LegionBattlefieldBuildingScore message. Execute forwards its camp, Z/X
 * coordinates and score to the OldLegionBattleManager singleton. Import and Export convert it from
 * and to protobuf bytes.
 */
using Gameplay.LegionBattle;
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattlefieldBuildingScore : IMessage
{
    private NORSANIX.B_Clt_LegionBattlefieldBuildingScore m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattlefieldBuildingScore;

    /// <summary>
    /// Lazily creates an empty message, so reading fields before Import yields protobuf defaults
    /// instead of null.
    /// </summary>
    public NORSANIX.B_Clt_LegionBattlefieldBuildingScore mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattlefieldBuildingScore();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Buffer length equals the encoded size.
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
        // Parses only the length bytes that start at offset and ignores the rest of the array.
        m_PB = NORSANIX.B_Clt_LegionBattlefieldBuildingScore.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // Arguments go in the order Camp, Z, X, Score, with Z before X. Reading through mPB means
        // an unimported wrapper forwards default values.
        Singlenton<OldLegionBattleManager>.Instance.UpdateBuildingScore(mPB.Camp, mPB.Z, mPB.X, mPB.Score);
    }
}
