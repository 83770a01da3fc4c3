/*
 * Gathers the int and string constants that name character animation states, animator parameters
 * and troop sides, plus one movement query interface. The upper-body, full-body and lower-body
 * state sets are static classes of int constants, not enums. Each set numbers itself from None =
 * 0, and equal values in different sets are unrelated. The string constants carry their meaning in
 * their values, so renaming a field changes nothing at runtime, but editing a string changes what
 * it names.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Gameplay.Character.Skill;
using Gameplay.Common;
using Gameplay.FSM;
using Gameplay.Skill;
using Gameplay.Unit;
using UnityEngine;

namespace Gameplay.Character
{
    /// <summary>
    /// Upper-body states. Empty is 1 here but 3 in EDownState, so don't compare values across sets.
    /// </summary>
    public static class EUpState
    {
        public const int None = 0; 
        public const int Empty = 1;
        public const int Idle = 2;
        public const int Reload = 3;
        public const int RaiseWeapon = 4;
        public const int NormalShoot = 5;
        public const int AttackEnd = 6;
    }

    public static class EFullState
    {
        public const int None = 0;
        public const int Empty = 1;
        public const int Dead = 2;
        public const int Ready = 3;
        public const int Skill = 4;
        public const int WaitRemove = 5;
        public const int Retreat = 6;
        public const int FadeOut = 7;
        public const int OnVehicle = 8;
        public const int UpVehicle = 9;
        public const int DeadOnVehicle = 10;
        public const int Stun = 11;
        public const int Evacuate = 12;
        /// <summary>
        /// Values 13 and 14 are unused; numbering resumes at 15.
        /// </summary>
        public const int HandleBuildWeapon = 15;
        public const int RetreatStay = 16;
        public const int RetreatNewMove = 17;
        public const int EnterTrain=18;
        public const int OccupyBuild = 19;
        
    }
    
    /// <summary>
    /// 单位上下半身动画状态
    /// </summary>
    public static class EDownState
    {
        public const int None = 0;
        public const int Idle = 1;
        public const int Move = 2;
        public const int Empty = 3;
    }
    

    /// <summary>
    /// Each parameter's string equals its own constant name.
    /// </summary>
    public static class EAnimParamConst
    {
        public const string AttackScaleNormal = "AttackScaleNormal";
        public const string ReloadScaleNormal = "ReloadScaleNormal";
        public const string MoveScaleNormal = "MoveScaleNormal";
        public const string MoveScaleLow = "MoveScaleLow";
        public const string RaiseWeaponScale = "RaiseWeaponScale";
        public const string AttackEndScale = "AttackEndScale";
    }

    public static class EAnimStateIndex
    {
        public const int Full = 0;
        public const int Down = 1;
    }

    public static class EAnimFullState
    {
        public const string S_DEAD = "dead";
        public const string S_READY = "ready";
        public const string S_SKILL = "skill";
        public const string S_RETREAT = "retreat";
        public const string S_MOVE = "move";
        /// <summary>
        /// N_ values differ from their S_ counterparts: N_MOVE holds walk while S_MOVE holds move,
        /// and N_IDLE holds guard while S_IDLE holds idle.
        /// </summary>
        public const string N_MOVE = "walk";
        public const string S_STUN = "dizz";
        /// <summary>
        /// Each S_C_ value is "c_" plus its plain S_ partner's value, such as c_attack for attack.
        /// S_C_MOVE_FORWARD has no such partner, since S_MOVE is just move.
        /// </summary>
        public const string S_C_MOVE_FORWARD = "c_move_forward";
        
        public const string S_ATTACK = "attack";
        public const string S_C_ATTACK = "c_attack";
        public const string S_RELOAD = "reload";
        public const string S_C_RELOAD = "c_reload";
        public const string S_IDLE = "idle";
        public const string S_C_IDLE = "c_idle";
        public const string N_IDLE = "guard";
        public const string S_RAISE = "raise";
        public const string S_C_RAISE = "c_raise";
        /// <summary>
        /// Field name and value diverge here: S_ATTACK_END holds interval, and S_C_ATTACK_END holds
        /// c_interval.
        /// </summary>
        public const string S_ATTACK_END = "interval";
        public const string S_C_ATTACK_END = "c_interval";
        public const string S_RETREAT_STAY = "surrender";
        public const string S_RETREAT_NEWMOVE = "crouchwalk";
    }

    /// <summary>
    /// 阵营id（业务id）
    /// </summary>
    public static class ETroopsId
    {
        public const int Self = 0;
        public const int Enemy = 1;
        public const int Neutral = 2;
    }

    public interface IMoveState
    {
        public List<Vector3> GetRoadLinePoints();
        public int GetCurrentIndex();
    }
    
}
