/*
 * Decodes a NORSANIX.B_Clt_LegionBattlefieldBuildingUpdate message. On Execute, it logs the
 * building index, camp, consecutive-defence and total counts, and the actor count. It then pushes
 * those values into OldLegionBattleManager under that building index. Export and Import handle the
 * protobuf byte form.
 */
using Gameplay.LegionBattle;
using Google.Protobuf;
using PhxhSDK;

namespace Gameplay.Net;

public sealed class MSG_B_Clt_LegionBattlefieldBuildingUpdate : IMessage
{
    private NORSANIX.B_Clt_LegionBattlefieldBuildingUpdate m_PB;

    public override FENRATIA.MSGID ID => FENRATIA.MSGID.BCltLegionBattlefieldBuildingUpdate;

    /// <summary>
    /// Returns a new empty message if nothing was imported.
    /// </summary>
    public NORSANIX.B_Clt_LegionBattlefieldBuildingUpdate mPB
    {
        get
        {
            if (m_PB == null)
            {
                m_PB = new NORSANIX.B_Clt_LegionBattlefieldBuildingUpdate();
            }

            return m_PB;
        }
    }

    public override byte[] Export()
    {
        // Sized exactly by CalculateSize.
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
        // Replaces the previous message outright.
        m_PB = NORSANIX.B_Clt_LegionBattlefieldBuildingUpdate.Parser.ParseFrom(data, offset, length);
    }

    public override void Execute(NetClient client)
    {
        // The last logged figure is ActorId.Count, the number of actor ids in this update.
        OldLegionBattleManager.Debug(
            $"服务器更新军团战建筑数据,建筑索引{mPB.Index}, 阵营：{(NORSANIX.BattlefieldActorCamp)mPB.Camp}，连续防守次数：{mPB.DefenceCount}，总占领次数：{mPB.TotalCount}，玩家数量：{mPB.ActorId.Count}");
        // Index, DefenceCount and TotalCount are cast to int and Camp to BattlefieldActorCamp. The
        // ActorId collection is passed as is, with no copy made here.
        Singlenton<OldLegionBattleManager>.Instance.UpdateBuildingDataByIndex((int)mPB.Index,
            (NORSANIX.BattlefieldActorCamp)mPB.Camp, (int)mPB.DefenceCount, (int)mPB.TotalCount, mPB.ActorId);
    }
}
