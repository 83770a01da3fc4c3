/*
 * Applies a buff to every living fight unit at a fixed interval. A countdown drops by each
 * update's delta. When it reaches zero it resets, and each unit not marked dead gets a new buff
 * built from the player's main weapon data.
 */
using Gameplay.Buff;
using Gameplay.Unit;

namespace Gameplay.Fight.ExtLogic.Impl
{
    public class ExtLogicFullSceneDamage:BaseExtLogic
    {
        private float _remainTime;
        private readonly int _buffId;
        private readonly float _repeatTime;
        public ExtLogicFullSceneDamage(float repeatTime,int buffId)
        {
            _repeatTime = repeatTime;
            _buffId = buffId;
            // The first application waits one full interval rather than happening at creation.
            _remainTime = _repeatTime;
        }
        protected override void _OnLogicUpdate( float dt )
        {
            base._OnLogicUpdate( dt );
            _remainTime -= dt;
            if( _remainTime <= 0 )
            {
                // Resetting to the full interval drops any overshoot: remaining 0.2, dt 0.5 gives
                // -0.3, and the next wait is still the whole interval.
                _remainTime = _repeatTime;
                var gameUnitList = GameUnitManager.instance.infightUnits.unitList;
                for( int i = 0; i < gameUnitList.Count; i++ )
                {
                    var gameUnit = gameUnitList[i];
                    if( gameUnit.statusData.isDead )
                    {
                        continue;
                    }
                    var buffObj = BuffManager.instance.CreateBuffById( GameUnitManager.instance.playerUnit.fightData.mainWeaponData, _buffId );
                    gameUnit.buffManager.AddBuff( buffObj );
                }
            }
           
           
        }     
    }
}
