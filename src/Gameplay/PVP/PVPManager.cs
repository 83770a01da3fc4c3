using System.Collections.Generic;
using Framework.Wrapper.Unit;
using Gameplay.Net;
using NORSANIX;
using PhxhSDK;
using MSGID = FENRATIA.MSGID;

namespace Gameplay
{
    /// <summary>
    /// The player's PvP side: standing and rivals (kept on Actor.Pvp by G_Clt_PvpInformation),
    /// the last records (G_Clt_PvpRecords) and the saved defence layout (G_Clt_ActorPvp), and the
    /// requests that fetch or change them.
    /// </summary>
    public sealed class PVPManager : Singlenton<PVPManager>
    {
        public List<PVPRecord> Records = new List<PVPRecord>();

        /// <summary>The defence layout the server holds: which unit stands on which cell.</summary>
        public readonly List<PVPUnitInfo> DefendUnits = new List<PVPUnitInfo>();

        public uint score => Actor.Instance.Pvp.Score;
        public uint order => Actor.Instance.Pvp.Order;

        /// <summary>The server ranks every player it has sent PvP information to (order counts from 1).</summary>
        public bool HasGetInfoSuccess => Actor.Instance.Pvp.Order != 0;

        public void GetPVPInformation() => NetManager.Instance.SendMessage(NetManager.Instance.GetMessage(MSGID.CltGPvpInformation));

        public void GetPVPRecords() => NetManager.Instance.SendMessage(NetManager.Instance.GetMessage(MSGID.CltGPvpRecords));

        /// <summary>Sends the layout as the defence team; OpResult's success raises OnDefenceSavePrepareUnitSuc.</summary>
        public void SavePvPDefenderPrepareData(uint commander, List<PVPUnitInfo> units)
        {
            var m = (MSG_Clt_G_SetDefenceTeamForPvp)NetManager.Instance.GetMessage(MSGID.CltGSetDefenceTeamForPvp);
            m.mPB.Commander = commander;
            m.mPB.UnitIds.Clear();
            foreach (var unit in units) m.mPB.UnitIds.Add(unit.unitID);
            m.mPB.TeamData = PVPUnitInfo.Pack(units);
            NetManager.Instance.SendMessage(m);
        }

        /// <summary>The actor's PvP part: Datas is the defence team as it was saved (Clt_G_SetDefenceTeamForPvp).</summary>
        public void OnActorPvp(G_Clt_ActorPvp pb)
        {
            DefendUnits.Clear();
            Actor.Instance.Pvp.DefenceTeam = Clt_G_SetDefenceTeamForPvp.Parser.ParseFrom(pb.Datas);
            DefendUnits.AddRange(PVPUnitInfo.Unpack(Actor.Instance.Pvp.DefenceTeam.TeamData));
        }

        /// <summary>Opens the defence preparation; the layout being edited starts from the saved one.</summary>
        public void EnterDefendPrepare()
        {
            PrepareTeamManager.IsPrepared = DefendUnits.Count > 0;
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_PVPDefendPrepare).Forget();
        }

        /// <summary>Leaves the defence preparation: the unsaved layout is dropped.</summary>
        public void ExitDefendPrepare()
        {
            UI_PVPMainController.IsEnteringDefense = false;
            PrepareTeamManager.Instance.Dispose();
            UIManager.Instance.CloseWindow(UINameConst.UI_PVPDefendPrepare, true);
        }
    }

    /// <summary>One fight of the player's PvP history.</summary>
    public sealed class PVPRecord
    {
        public readonly uint ActorId, HeadIcon, Level, Time, SelfFightPower;
        public readonly string Nickname;
        public readonly bool IsWin, IsAttack;
        public readonly int ScoreChange, RankChange;

        public PVPRecord(MSG_PvpRecord pb)
        {
            ActorId = pb.ActorId;
            Nickname = pb.Nickname;
            HeadIcon = pb.HeadIcon;
            Level = pb.Level;
            IsWin = pb.Win != 0;
            ScoreChange = pb.ScoreChange;
            RankChange = pb.RankChange;
            Time = pb.Time;
            SelfFightPower = pb.SelfFightPower;
            IsAttack = pb.IsAttack != 0;
        }
    }

    /// <summary>A unit of the defence layout on its cell.</summary>
    public sealed class PVPUnitInfo
    {
        public uint unitID;
        public int cellIndex;
        public UnitType type;

        /// <summary>The layout as the defence team's data: unit, cell and kind of each unit, in order.</summary>
        public static Google.Protobuf.ByteString Pack(List<PVPUnitInfo> units)
        {
            var stream = new global::System.IO.MemoryStream();
            var output = new Google.Protobuf.CodedOutputStream(stream);
            foreach (var unit in units)
            {
                output.WriteUInt32(unit.unitID);
                output.WriteInt32(unit.cellIndex);
                output.WriteInt32((int)unit.type);
            }
            output.Flush();
            return Google.Protobuf.ByteString.CopyFrom(stream.ToArray());
        }

        public static List<PVPUnitInfo> Unpack(Google.Protobuf.ByteString data)
        {
            var units = new List<PVPUnitInfo>();
            var input = new Google.Protobuf.CodedInputStream(data.ToByteArray());
            while (!input.IsAtEnd)
                units.Add(new PVPUnitInfo { unitID = input.ReadUInt32(), cellIndex = input.ReadInt32(), type = (UnitType)input.ReadInt32() });
            return units;
        }
    }
}

namespace Framework.Wrapper.Unit
{
    public enum UnitType { Character, Vehicle, Building }
}
