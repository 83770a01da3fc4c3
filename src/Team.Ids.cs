using System.Collections.Generic;
using System.Linq;

public partial class Team
{
    /// <summary>The commander's id, then the members' ids in their slots.</summary>
    public List<uint> GetUintIDsIncludeCommander() => new[] { Info.Commander }.Concat(Info.UnitIds).ToList();

    /// <summary>The ids of the player skills the team takes.</summary>
    public uint[] GetPlayerSkillIDs() => Info.PlayerSkills.ToArray();
}

public partial class TeamEditManager
{
    /// <summary>The team the team editor works on: the selected normal team.</summary>
    public Team GetSelectTeamForEdit() => GetSelectTeam(TeamMode.Normal);
}
