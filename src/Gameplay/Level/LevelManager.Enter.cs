using System;
using Cysharp.Threading.Tasks;

namespace Gameplay.Level
{
    public partial class LevelManager
    {
        /// <summary>The level in play was entered without the server (a practice level such as the firing range).</summary>
        public bool isPassServer { get; private set; }

        public UniTask UnloadLevel()
        {
            ExitLevelDirectly();
            return UniTask.CompletedTask;
        }

        public bool EnterLevelDirectly(int levelId, Action onFinished, bool isPassServer)
        {
            this.isPassServer = isPassServer;
            return TryEnterLevel(levelId, onFinished);
        }
    }
}
