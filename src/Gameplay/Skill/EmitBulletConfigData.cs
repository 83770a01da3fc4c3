/*
 * Config record naming which bullet id to emit and the emission mode.
 */
namespace Gameplay.Skill
{
    public class EmitBulletConfigData
    {
        public int id;

        /// <summary>
        /// 发射什么子弹
        /// </summary>
        public int bulletId;

        public int emitType; //按照顺序发射还是随机发射
    }
}
