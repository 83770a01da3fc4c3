namespace Gameplay.Level
{
    /// <summary>The speeds a level runs at; Level_0 holds the fight while the player aims skills.</summary>
    public static class ELevelSpeed
    {
        public const float Level_0 = 0f, Level_1 = 1f, Level_2 = 2f;
    }
}
