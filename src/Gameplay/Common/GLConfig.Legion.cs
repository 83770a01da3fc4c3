using System.Collections.Generic;

namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public LegionConfig legion = new LegionConfig();
    }

    /// <summary>The legion section of GLConfig: tags, join level, head icons and manifestos.</summary>
    public class LegionConfig
    {
        /// <summary>The tags a legion may pick from, and how many at most.</summary>
        public List<int> LegionLabelList = new List<int> { 1, 2, 3, 4, 5, 6 };
        public int LegionLabelMax = 3;
        /// <summary>The lowest join level a legion may ask for.</summary>
        public int LegionJoinLevelLimit = 1;
        public List<int> LegionHeadList = new List<int> { 1, 2, 3, 4, 5, 6 };
        public string LegionHeadPath = "UI/LegionHead/legion_head_{0}";
        public string LegionHeadSmallPath = "UI/LegionHead/legion_head_small_{0}";
        /// <summary>Manifestos are the texts legion_manifesto_1 .. _N.</summary>
        public int LegionManifestoCount = 5;
    }
}
