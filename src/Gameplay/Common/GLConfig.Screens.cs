namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public GameData data = new GameData();

        public class GameData
        {
            /// <summary>How many defeat tips there are (battle_failed_tips_1..N).</summary>
            public int BattleFailedTipsNumber = 3;
            /// <summary>The item that is the player's energy.</summary>
            public int EnergyPointID = 1;
        }
    }
}
