namespace Gameplay.Skill
{
    /// <summary>
    /// Position ids 0 to 6. SelfLocal is 0, so an unset int resolves to the unit itself.
    /// </summary>
    public static class ESkillEffectPosType
    {
        /// <summary>
        /// 自身本地
        /// </summary>
        public const int SelfLocal = 0;

        /// <summary>
        /// 目标点本地
        /// </summary>
        public const int TargetLocal = 1;

        /// <summary>
        /// 武器发射点
        /// </summary>
        public const int WeaponFire = 2;

        /// <summary>
        /// 武器发射点射向目标点
        /// </summary>
        public const int WeaponFireFly2Target = 3;

        /// <summary>
        /// 左手到目标点的位置
        /// </summary>
        public const int LeftHand2Target = 4;

        /// <summary>
        /// 右手到目标点的位置
        /// </summary>
        public const int RightHand2Target = 5;
        
        /// <summary>
        /// 技能发射点
        /// </summary>
        public const int SkillFire = 6;
    }
}
