/*
 * Integer frame trigger ids for units; it holds one id, zero, for after a normal attack.
 */
namespace GamePlay.Unit.Data
{
    public static class EUnitFrameTriggerDefine
    {
        public const int OnAfterNormalAttack = 0;
    }
}
