using System.Collections.Generic;
using System.Linq;
using NORSANIX;

/// <summary>
/// The player's teams as the server pushes them (G_Clt_ActorTeam), and the counts the team
/// conditions read over the units of all teams (a unit in two teams counts once).
/// </summary>
public partial class TeamEditManager : Singlenton<TeamEditManager>
{
    readonly SortedDictionary<uint, MSG_TeamInfo> _teams = new SortedDictionary<uint, MSG_TeamInfo>();

    public void OnActorTeam(G_Clt_ActorTeam pb)
    {
        if (pb.IsAll) _teams.Clear();
        foreach (var team in pb.Infos) _teams[team.Index] = team;
        EventManager.Instance.Send(Framework.EventManager.EventName.EnsureTeam);
    }

    IEnumerable<uint> UnitsInAllTeams => _teams.Values.SelectMany(t => t.UnitIds).Distinct();

    /// <summary>The characters in the teams whose break, awake and character levels all reach the given ones.</summary>
    public int GetCharacterCorrectCountInAllTeam(int breakLevel, int awakeLevel, int level) =>
        UnitsInAllTeams.Count(id => CharacterDataInfoManager.Instance.DataDic.TryGetValue(id, out var c)
            && c.BreakLevel >= breakLevel && c.AwakeLevel >= awakeLevel && c.Level >= level);

    public int GetValidVehicleCountInAllTeam() => UnitsInAllTeams.Count(Gameplay.Net.Actor.Instance.Character.Vehicles.ContainsKey);
}
