namespace Gameplay.Area
{
    /// <summary>The area the own units stand ready in before the battle: shown until the battle begins.</summary>
    public class ReadyAreaManager
    {
        public bool IsShow { get; private set; } = true;

        public void HideReadyArea() => IsShow = false;
    }

    public partial class AreaManager
    {
        public readonly ReadyAreaManager readyAreaManager = new ReadyAreaManager();
    }
}
