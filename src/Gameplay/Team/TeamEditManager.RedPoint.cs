using Gameplay;

/// <summary>The teams' red dots: the team indices kept for a dot, and a team by its place in the list.</summary>
public partial class TeamEditManager
{
    public TeamRedStorage TeamRedStorage { get; } = new TeamRedStorage();

    public Team GetTeamByIndex(int index) => TeamList[index];
}
