namespace Gameplay.Performance
{
    /// <summary>The render quality: screenScale is the render size over the screen size.</summary>
    public class PerformanceManager
    {
        public static readonly PerformanceManager instance = new PerformanceManager();

        public float screenScale = 1f;
    }
}
