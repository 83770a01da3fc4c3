/*
 * Int subtype ids for NPC characters: 0 is the default, while 1 and 2 mark the player-man and
 * player-woman variants.
 */
namespace Gameplay.Level.Data
{
    public static class ENpcCharacterSubType
    {
        public const int Default = 0;
        
        /// <summary>
        /// 玩家男
        /// </summary>
        public const int PlayerMan = 1;
        
        /// <summary>
        /// 玩家女
        /// </summary>
        public const int PlayerWoman = 2;
    }
}
