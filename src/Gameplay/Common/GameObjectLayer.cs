/*
 * Names Unity layer indices as int constants. Unity allows layers 0 to 31, and numbers such as 2,
 * 4, 10, 11 and 14 get no name here.
 */
namespace Gameplay.Common
{
    public static class GameObjectLayer
    {
        public const int Default = 0;
        public const int TransparentFX = 1;
        public const int UIView = 3;
        public const int UI = 5;
        public const int UNIT = 6;
        public const int GROUND = 7;

        public const int Skill = 8;
        public const int TeamEdit = 9;
        public const int UnitHead = 12;
        public const int LightArea = 13;
        public const int UITop = 15;
        /// <summary>
        /// Team and skill layers run in the same Self, Enemy, Neutral order as ETroopsId, so
        /// TeamSelf + 1 is TeamEnemy and SkillSelf + 2 is SkillNeutral.
        /// </summary>
        public const int TeamSelf = 16;
        public const int TeamEnemy = 17;
        public const int TeamNeutral = 18;
        public const int SkillSelf = 19;
        public const int SkillEnemy = 20;
        public const int SkillNeutral = 21;
    }
}
