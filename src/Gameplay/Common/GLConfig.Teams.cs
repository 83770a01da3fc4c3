namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public partial class DataConfig
        {
            /// <summary>The shared hero-experience item (any character can use it).</summary>
            public int HeroExpItem = 2005;

            /// <summary>The team mark shown on the PvP defence team (Icon/TeamMark/&lt;mark&gt;.png).</summary>
            public string PvpTeamIcon = "pvp";
        }
    }
}
