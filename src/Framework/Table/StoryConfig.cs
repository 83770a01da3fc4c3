namespace cfg.stage
{
    /// <summary>A story: its id and the player's model for each hero (index: hero id - 1).</summary>
    public class StoryConfig
    {
        public int ID;
        public string[] PlayerModels = new string[0];
    }
}
