using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using NORSANIX;
using UnityEngine;

/// <summary>A team of the player, as the server pushed it: its name and its members by id (0: an empty slot).</summary>
public partial class Team
{
    public MSG_TeamInfo Info { get; internal set; }
    public string Name => Info.Name;
    public List<uint> Characters => Info.UnitIds.ToList();

    public bool IsMemberEmpty() => Info.UnitIds.All(id => id == 0);

    public List<uint> GetAllCharacters() => Characters;

    /// <summary>Shows the team's red dot whatever the stored list says.</summary>
    public bool ShowRedNode;

    public int TeamIndex => (int)Info.Index;
    public uint Commander => Info.Commander;

    public bool IsContainsVehicle() => Characters.Any(Gameplay.Net.Actor.Instance.Character.Vehicles.ContainsKey);

    public List<uint> GetVehicleIDs() => Characters.Where(id => id != 0 && Gameplay.Net.Actor.Instance.Character.Vehicles.ContainsKey(id)).ToList();
}

/// <summary>The scene part that shows a team before a fight: one model per member, drawn into a texture.</summary>
public class TeamPreviewNode
{
    public readonly GameObject Root;
    public readonly RenderTexture RTexture = new RenderTexture(1024, 512, 24);
    public readonly string Owner;

    public TeamPreviewNode(Team team, string owner)
    {
        Owner = owner;
        Root = new GameObject("TeamPreview_" + team.Name);
        foreach (var id in team.Characters.Where(id => id != 0))
            new GameObject("Character_" + id).transform.SetParent(Root.transform, false);
    }

    public void Release() => Object.Destroy(Root);
}

/// <summary>The player's teams in order, the selected one per mode, and the preview of a team shown by the team windows.</summary>
public partial class TeamEditManager
{
    readonly Dictionary<uint, Team> _teamViews = new Dictionary<uint, Team>();
    readonly Dictionary<TeamMode, int> _selected = new Dictionary<TeamMode, int>();

    /// <summary>The pushed teams by index; a team keeps its object while the server keeps its index.</summary>
    public List<Team> TeamList => _teams.Values.Select(info =>
    {
        if (!_teamViews.TryGetValue(info.Index, out var team)) _teamViews[info.Index] = team = new Team();
        team.Info = info;
        return team;
    }).ToList();

    public TeamPreviewNode TeamPreviewNode { get; private set; }

    public Team GetSelectTeam(TeamMode mode = TeamMode.Normal)
    {
        var list = TeamList;
        int index = _selected.TryGetValue(mode, out var i) ? i : 0;
        return index < list.Count ? list[index] : null;
    }

    public void SetSelectTeam(int index, TeamMode mode = TeamMode.Normal) => _selected[mode] = index;

    /// <summary>Replaces the preview with one of the team at index, for the window named owner.</summary>
    public UniTask LoadTeamPreviewNode(int index, string owner)
    {
        TeamPreviewNode?.Release();
        TeamPreviewNode = new TeamPreviewNode(index == PvpDefendTeamIndex ? PvpDefendTeam : TeamList[index], owner);
        return UniTask.CompletedTask;
    }

    /// <summary>Releases the preview if the window named owner made it.</summary>
    public void ReleaseTeamPreviewNode(string owner)
    {
        if (TeamPreviewNode?.Owner == owner) CompulsoryReleasePreviewNode();
    }

    public void CompulsoryReleasePreviewNode()
    {
        TeamPreviewNode?.Release();
        TeamPreviewNode = null;
    }
}
