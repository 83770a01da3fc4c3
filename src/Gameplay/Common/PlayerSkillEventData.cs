namespace Gameplay.Common
{
    /// <summary>A commander skill is picked up to be dragged onto the map.</summary>
    public class EDReadyPlayerSkill
    {
        public int playerSkillId;
    }

    /// <summary>A unit's morale state changed.</summary>
    public class EDMoraleStateChange
    {
        public Unit.GameUnit unit;
    }

    /// <summary>The dragged commander skill is let go: cast, or cancelled on the cancel zone.</summary>
    public class EDReleasePlayerSkill
    {
        public bool isCancel;
    }
}
