/// <summary>
/// The story state: the story of storyConfig plays while IsReady (a step that waits on the player,
/// such as choosing the hero, holds it). In simulation mode (a story played over without the
/// server) the player's choices stay local.
/// </summary>
public class GameStateStory : GameStateBase
{
    public readonly cfg.stage.StoryConfig storyConfig;
    public readonly bool IsSimulationMode;
    public bool IsReady = true;

    public GameStateStory(cfg.stage.StoryConfig storyConfig, bool isSimulationMode = false)
    {
        this.storyConfig = storyConfig;
        IsSimulationMode = isSimulationMode;
    }
}
