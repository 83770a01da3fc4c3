using Newtonsoft.Json;
using UnityEngine;

namespace Gameplay.Common
{
    /// <summary>Global game settings, read from Resources/Config/GLConfig.json (one object of sections).</summary>
    public partial class GLConfig
    {
        static GLConfig _inst;
        public static GLConfig Inst => _inst ??= JsonConvert.DeserializeObject<GLConfig>(Resources.Load<TextAsset>("Config/GLConfig")?.text ?? "{}");

        public FightConfig Fight = new FightConfig();

        public class FightConfig
        {
            /// <summary>Seconds a retreating unit runs before it stops where it is.</summary>
            public float FightMaxRetreatTime = 8;
            public float FightMaxRetreatTimeKeepEscape = 15;
            /// <summary>Seconds a broken unit stays in retreat.</summary>
            public float RetreatBuffTime = 6;
            public float BattleInvestigateViewTime = 2;
        }
    }
}
