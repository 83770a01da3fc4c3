/*
 * Runs the first-time flow's team-edit step for fight level 3. Run switches the game state to the
 * main scene without music or default init. It passes that scene an async callback that jumps to
 * the fight whose id is FirstTimeFlowFight3Id in the global config tables.
 */
using cfg;
using cfg.battle_table;
using cfg.level;
using cfg.module_test;
using cfg.reward;
using cfg.station;
using cfg.support;
using cfg.task;
using cfg.todo;
using Framework;
using Gameplay.UI.HomePage;
using Gameplay.UI.OnlineReward;
using Google.Protobuf;
using RenterelSDK;
using UIFramwork;

namespace Gameplay.FirstTimeFlow
{
    public sealed class Level3EditTeamStep : FirstTimeFlowStep
    {
        #region 工厂

        /// <summary>
        /// Instances come only from Create, since the constructor is private.
        /// </summary>
        public static Level3EditTeamStep Create() { return new Level3EditTeamStep(); }

        #endregion

        #region 工厂私有化

        /// <summary>
        /// Binds this step to its flow stage through the base constructor.
        /// </summary>
        private Level3EditTeamStep() : base(E_FirstTimeFlow.FightLevel_3_EditTeam)
        {
        }

        #endregion

        #region 基类别重写实现

        public override void Run()
        {
            Singlenton<global::GameStateManager>.Instance.ChangeState(new GameStateMainScene(startMusic: false, isDefaultInit: false, jumpCallback: async () =>
            {
                await JumpToManager.JumpFuncAsync(JumpFuncType.FightLevel2, Singlenton<TableManager>.Instance.Tables.GlobalConfig.FirstTimeFlowFight3Id);
            }));
        }

        #endregion
    }
}
