/*
 * Handles the player's first hero choice during the story: a story event opens the selection UI,
 * and the chosen id is either written locally in story simulation mode or sent to the server. The
 * story state is held not ready until the player model is rebuilt. Init and Release pair up so the
 * handler is registered and then removed with the same delegate.
 */
using System;
using cfg;
using cfg.stage;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay.Game;
using Gameplay.Net;
using Gameplay.Story;
using NORSANIX;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.HeroSelect
{
    public sealed class HeroSelectManager : Singlenton<HeroSelectManager>,IInitable
    {
        public const int HERO_ID_1 = 1;
        public const int HERO_ID_2 = 2;
        /// <summary>
        /// An Avatar property of zero means no hero has been chosen yet; HERO_ID_1 and HERO_ID_2
        /// are both nonzero.
        /// </summary>
        public bool IsSetHero => Actor.Instance.Base.GetProp(ActorProp.Avatar) != 0;
        public void Init()
        {
            Singlenton<EventManager<EventManager.EventName>>.Instance.Register(EventManager.EventName.StorySetHero,OpenSelectHeroFromStory);
        }
        
        public void Release()
        {
            Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister(EventManager.EventName.StorySetHero, OpenSelectHeroFromStory);
        }

        public void ConfirmSelectHero(int heroId)
        {
            // Simulation mode has no server round trip, so the property is set directly and
            // listeners are told through an event.
            if (_IsStorySimulation())
            {
                Actor.Instance.Base.SetProp((int)ActorProp.Avatar, (uint)heroId);
                Singlenton< EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.StorySimulationHeroSelect);
            }
            else
                NetHelper.SetPlayeAvatar(heroId);
        }

        /// <summary>
        /// 剧本中通过StorySetHero事件打开英雄选择界面
        /// </summary>
        public async void OpenSelectHeroFromStory()
        {
            // Returning early keeps the selection UI from reopening once a hero exists.
            if (IsSetHero) 
                return;

            var cur = GameStateManager.Instance.GetCurState();
            GameStateStory gameStateStory = cur as GameStateStory;
            // Marks the story state not ready while the UI is open; only the callback below sets
            // it back to true.
            if (gameStateStory != null) gameStateStory.IsReady = false;
            BIManager.Instance.TrackEventOnce("fte_firstTimeFlow_open_heroSelectUI");
            await UI_ChoosePersonController.Open(async () =>
            {
                BIManager.Instance.TrackEventOnce("fte_firstTimeFlow_selectHero");
                // The state is read again because it may have changed while the UI was open; if it
                // is no longer a story state, IsReady stays unchanged.
                var cur = GameStateManager.Instance.GetCurState();
                GameStateStory gameStateStory = cur as GameStateStory;
                if (gameStateStory != null)
                {
                    await StoryManager.instance.AutoReCreatePlayerModel(gameStateStory.storyConfig);
                    gameStateStory.IsReady = true;
                }
            });
        }
        
        private bool _IsStorySimulation()
        {
            var cur = GameStateManager.Instance.GetCurState();
            if (! (cur is GameStateStory gameState))
            {
                return false;
            }
            return gameState.IsSimulationMode;
        }
    }
}
