namespace Gameplay.Pause
{
    /// <summary>The battle's time scale as the level sets it: 0 while paused, else the level's speed.</summary>
    public class PauseManager
    {
        public static readonly PauseManager instance = new PauseManager();
        public float globalScale { get; internal set; } = 1;
    }
}
