using System.Collections.Generic;

namespace Gameplay.Level
{
    /// <summary>What a level puts on its map and how it ends, read from Resources/Level/&lt;name&gt;.json.</summary>
    public class LevelData
    {
        public enum AIType { NONE, BASIC, DEFENSE, STUPIDDEFENSE, OUTFLANK, FALLBACK, FALLBACK2 }
        public enum AttachAIType { NONE, OFFENSIVE, BEHAVIORALTRIGGER, LINKAGE }
        public enum EWinType { KillAll, Reach, Survive }

        public class PatrolInfo
        {
            public int cellIndex;
            public float waitTime;
        }

        public class PatrolData
        {
            public int id;
            public List<PatrolInfo> patrolInfos = new List<PatrolInfo>();
        }

        public List<LevelUnitData> units = new List<LevelUnitData>();
        public List<PatrolData> patrolRoadData = new List<PatrolData>();
        public List<CapturePointData> CapturePoints = new List<CapturePointData>();
        /// <summary>Fog over the map: only what troop 0 lights up is seen.</summary>
        public bool blackArea;
        /// <summary>Troop 0 wins by killing every enemy, by standing on winCell, or by lasting winTime seconds.</summary>
        public EWinType winType;
        public int winCell = -1;
        public float winTime;
        /// <summary>Troop 0 loses when all its units are dead, or when loseTime (if above 0) passes first.</summary>
        public float loseTime;
    }

    /// <summary>A capture point: its centre cell and radius, the seconds a troop needs to take it, its first owner (-1: nobody).</summary>
    public class CapturePointData
    {
        public int id;
        public int cell;
        public int radius;
        public float captureTime = 3;
        public int troop = -1;
    }

    /// <summary>One unit of a level: kind, side, cell, stats and orders.</summary>
    public class LevelUnitData
    {
        public int id;
        public string name;
        public bool vehicle;
        public int troop;
        public bool control;
        /// <summary>A reserve unit waits off the map until something brings it in.</summary>
        public bool reserve;
        public int cell;
        public float yaw;
        public int hp;
        public int shield;
        public int morale;
        public int attack;
        public int moraleAttack;
        public int range;
        public float raise;
        public float interval;
        public float speed = 1;
        /// <summary>How far the unit sees (in cells).</summary>
        public int sight;
        public int seats;
        /// <summary>Cells to walk in order once the fight starts.</summary>
        public List<int> road = new List<int>();
        public LevelData.AIType aiType;
        public LevelData.AttachAIType attachAIType;
        public int patrolId;
        /// <summary>The unit's own behaviour tree in Resources/AI (a level's script), instead of its AI type's.</summary>
        public string tree;
        /// <summary>The unit's skill (a row of the Skill table; 0: none).</summary>
        public int skill;
        public cfg.CharacterCfg.Ejob job;
        /// <summary>AI setup: the groups the unit calls and answers, the region it holds, its facing (hex side), how far it chases.</summary>
        public List<int> groups = new List<int>();
        public List<int> region = new List<int>();
        public int toward;
        public int track;
    }
}
