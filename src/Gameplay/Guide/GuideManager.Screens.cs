namespace Gameplay.Guide
{
    public partial class GuideManager
    {
        /// <summary>Whether the fight's start button is in place (a guide may point at it).</summary>
        public bool IsFightButtonShow { get; set; }
    }
}
