using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>A team: its name and its members by character id (0: an empty slot).</summary>
public class Team
{
    public string Name;
    public readonly List<uint> Characters = new List<uint>();

    public bool IsMemberEmpty() => Characters.All(id => id == 0);

    public List<uint> GetAllCharacters() => new List<uint>(Characters);
}

/// <summary>The scene part that shows a team before a fight: one model per member, drawn into a texture.</summary>
public class TeamPreviewNode
{
    public readonly GameObject Root;
    public readonly RenderTexture RTexture = new RenderTexture(1024, 512, 24);
    public string Owner;

    public TeamPreviewNode(Team team, string owner)
    {
        Owner = owner;
        Root = new GameObject("TeamPreview_" + team.Name);
        foreach (var id in team.Characters.Where(id => id != 0))
            new GameObject("Character_" + id).transform.SetParent(Root.transform, false);
    }

    public void Release() => Object.Destroy(Root);
}

/// <summary>
/// The player's teams (from the Team table until the player's own data comes in), the selected
/// one per mode, and the preview of a team shown by the team windows.
/// </summary>
public class TeamEditManager : Singlenton<TeamEditManager>
{
    List<Team> _teams;
    readonly Dictionary<TeamMode, int> _selected = new Dictionary<TeamMode, int>();

    public List<Team> TeamList => _teams ??= TableManager.Instance.Tables.Team.DataList
        .Select(row => { var t = new Team { Name = row.Name }; t.Characters.AddRange(row.Characters); return t; }).ToList();

    public TeamPreviewNode TeamPreviewNode { get; private set; }

    public Team GetSelectTeam(TeamMode mode = TeamMode.Normal)
    {
        int index = _selected.TryGetValue(mode, out var i) ? i : 0;
        return index < TeamList.Count ? TeamList[index] : null;
    }

    public void SetSelectTeam(int index, TeamMode mode = TeamMode.Normal) => _selected[mode] = index;

    /// <summary>Replaces the preview with one of the team at index, for the window named owner.</summary>
    public UniTask LoadTeamPreviewNode(int index, string owner)
    {
        TeamPreviewNode?.Release();
        TeamPreviewNode = new TeamPreviewNode(TeamList[index], owner);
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
