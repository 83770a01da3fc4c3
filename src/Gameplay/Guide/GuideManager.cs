namespace Gameplay.Guide
{
    /// <summary>The guide in progress: while one runs, the battle accepts taps only on the cell it points at.</summary>
    public partial class GuideManager : Singlenton<GuideManager>
    {
        public bool IsGuiding { get; set; }
        public int FloorIndex { get; set; } = -1;
    }
}
