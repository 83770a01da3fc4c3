namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public partial class DataConfig
        {
            /// <summary>The item that holds the player's energy points.</summary>
            public int EnergyPointID = 1003;
            /// <summary>Each drawn character's extra reward: the item id (the star coin) and the count.</summary>
            public int[] RaffleExtraReward = { 1005, 10 };
        }
    }
}
