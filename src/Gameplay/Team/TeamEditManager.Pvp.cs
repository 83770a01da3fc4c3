using System.Collections.Generic;
using System.Linq;
using cfg.CharacterCfg;
using NORSANIX;

/// <summary>The PvP defence team (the layout the server saved, on Actor.Pvp) as a team, and the job icons of the team windows.</summary>
public partial class TeamEditManager
{
    /// <summary>The defence team's index: the pushed teams never use it.</summary>
    public const uint PvpDefendTeamIndex = 100;

    readonly Team _pvpDefendTeam = new Team();

    public Team PvpDefendTeam
    {
        get
        {
            var saved = Gameplay.Net.Actor.Instance.Pvp.DefenceTeam;
            _pvpDefendTeam.Info = new MSG_TeamInfo { Index = PvpDefendTeamIndex, Name = CommonUtils.GetLocalizeText("PVP_defentteam"), Commander = saved.Commander, UnitIds = { saved.UnitIds }, PlayerSkills = { saved.PlayerSkills } };
            return _pvpDefendTeam;
        }
    }

    /// <summary>The defence cell of each unit (unit id to cell index).</summary>
    public Dictionary<uint, int> AllMap { get; } = new Dictionary<uint, int>();

    /// <summary>Gives the team's units the defence cells in the configured order (a saved layout keeps its cells).</summary>
    public void AutoSetDefenseTeamData(Team team)
    {
        AllMap.Clear();
        foreach (var unit in Gameplay.PVPManager.Instance.DefendUnits) AllMap[unit.unitID] = unit.cellIndex;
        var free = Gameplay.Common.GLConfig.Inst.data.PvpDefendCellList.Where(cell => !AllMap.ContainsValue(cell)).GetEnumerator();
        foreach (var id in team.GetAllCharacters().Where(id => id != 0 && !AllMap.ContainsKey(id)))
            if (free.MoveNext()) AllMap[id] = free.Current;
    }

    public static string GetIconPath(ProvideJob job) => job == ProvideJob.None ? "" : $"Assets/Art_Out/UI/Texture/Icon/Job/Icon_{job}_01.png";

    public static string GetProNameIconPath(ProvideJob job) => job == ProvideJob.None ? "" : $"Assets/Art_Out/UI/Texture/Icon/UI_LegionTeam/UI_font_{job}.png";

    /// <summary>Gives the view back to the scene camera: the team preview and its camera go.</summary>
    public void RestoreCamera() => CompulsoryReleasePreviewNode();
}
