namespace Gameplay.Level
{
    /// <summary>The level in play, if any.</summary>
    public class LevelManager : Singlenton<LevelManager>
    {
        public bool IsInLevel { get; private set; }
    }
}
