using System.Collections.Generic;
using cfg.AICfg;
using Gameplay.Unit;

namespace Gameplay.Character
{
    /// <summary>What the state-data AI is doing: its own idle business, or a commander's order.</summary>
    public enum EAIState { OwnerIdle, PlayerOrder }

    public enum EAIAction { None, Move, Attack }

    public class AIIdleData
    {
        /// <summary>The building the unit may garrison (0 for none).</summary>
        public uint EnterBuildingUnit;
    }

    public class AIMoveData
    {
        public int TargetCell = -1;
    }

    public class AIFightData
    {
        public EAIFightState FightState;
    }

    /// <summary>A chain or group call between NPCs: the caller, the friends it sees, the target to attack, its groups.</summary>
    public class EventDataSpecialAI
    {
        public GameUnit owner;
        public List<GameUnit> friendsInOwnerSight = new List<GameUnit>();
        public uint target;
        public List<int> groups = new List<int>();
    }
}

namespace cfg.AICfg
{
    public enum EAIFightState { None, Attack, Survive }
}

namespace cfg.SkillCfg
{
    /// <summary>
    /// Whom or where a skill is cast: one enum for the two member sets the AI reads (the release
    /// check's and the cast's), each name standing for the kind of target it says.
    /// </summary>
    public enum ETargetType
    {
        NoneTarget, Default = NoneTarget,
        Cell, Designated = Cell,
        SingleEnemy, AssignObject = SingleEnemy,
        FriendHP, FriendlyUnitsInRange = FriendHP,
        PlayerHP, EnemyUnitsInRange = PlayerHP,
        TracePoint, EmptyGridInRange = TracePoint,
    }
}
