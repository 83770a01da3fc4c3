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

            /// <summary>The cells of the PvP map a defence fills, in the order the auto fill takes them.</summary>
            public System.Collections.Generic.List<int> PvpDefendCellList = new System.Collections.Generic.List<int> { 0, 1, 2, 3, 4, 5 };
        }
    }
}
