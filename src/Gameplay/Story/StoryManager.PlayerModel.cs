using Cysharp.Threading.Tasks;
using Gameplay.Net;
using NORSANIX;
using UnityEngine;

namespace Gameplay.Story
{
    public partial class StoryManager
    {
        /// <summary>The player's model in the story in play (the chosen hero's).</summary>
        public GameObject playerModel;

        /// <summary>Replaces the story's player model with the one the story gives the player's hero (the Avatar prop); none for a hero it has no model for.</summary>
        public async UniTask AutoReCreatePlayerModel(cfg.stage.StoryConfig storyConfig)
        {
            if (playerModel != null) Object.Destroy(playerModel);
            playerModel = null;
            int index = (int)Actor.Instance.Base.GetProp(ActorProp.Avatar) - 1;
            if (index < 0 || index >= storyConfig.PlayerModels.Length) return;
            var prefab = await AssetManager.Instance.LoadAssetAsync<GameObject>(storyConfig.PlayerModels[index], null, false);
            playerModel = Object.Instantiate(prefab);
        }
    }
}
