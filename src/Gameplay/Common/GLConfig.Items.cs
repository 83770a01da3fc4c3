namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public partial class DataConfig
        {
            /// <summary>The item that holds the player's energy points.</summary>
            public int EnergyPointID = 1003;
        }
    }
}
