namespace Gameplay.Unit
{
    /// <summary>How the fight HUD shows a unit: its number in the team (-1: none) and whether it is not the player's.</summary>
    public class UnitUIData
    {
        public int uiIndex = -1;
        public bool isNPC = true;
    }
}
