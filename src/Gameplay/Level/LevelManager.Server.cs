using Cysharp.Threading.Tasks;
using Framework;
using Gameplay.Net;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Level
{
    /// <summary>
    /// The game server's part of a level (unless it passes the server): the enter request, which
    /// the server pays for from the level's costs, and the exit request with the result, whose
    /// answer carries what the server granted.
    /// </summary>
    public partial class LevelManager
    {
        bool _exitPending;
        bool _exitGranted;

        static bool Connected => NetManager.Instance.mClient?.IsClosed == false;

        void _SendEnter(Level level)
        {
            if (isPassServer || !Connected) return;
            var m = (MSG_Clt_G_EnterLevel)NetManager.Instance.GetMessage(MSGID.CltGEnterLevel);
            m.mPB.LevelId = (uint)level.ID;
            m.mPB.TeamIndex = (uint)(TeamEditManager.Instance.GetSelectTeam()?.TeamIndex ?? 0);
            NetManager.Instance.SendMessage(m);
        }

        /// <summary>A win reaches the level's one star (index 0).</summary>
        void _SendExit(Level level)
        {
            _exitGranted = false;
            _exitPending = !isPassServer && Connected;
            if (!_exitPending) return;
            var m = (MSG_Clt_G_ExitLevel)NetManager.Instance.GetMessage(MSGID.CltGExitLevel);
            m.mPB.IsSuccess = level.IsWin == true;
            m.mPB.StarIndex.Clear();
            if (level.IsWin == true) m.mPB.StarIndex.Add(0);
            NetManager.Instance.SendMessage(m);
        }

        /// <summary>The server's OpResult for a level request: a refused entry leaves the level before its fight.</summary>
        public void OnServerAnswer(MSGID request, bool ok)
        {
            if (request == MSGID.CltGEnterLevel && !ok && CurrentLevel != null && CurrentLevel.IsPreparing()) ExitLevelDirectly();
            if (request == MSGID.CltGExitLevel) { _exitPending = false; _exitGranted = ok; }
        }

        /// <summary>What the server granted for the level that ended, by source, once it answered (nothing if it refused or was not asked).</summary>
        public async UniTask<ItemList> ExitRewards()
        {
            await UniTask.WaitUntil(() => !_exitPending || !Connected);
            return _exitGranted ? Actor.Instance.RewardItems : new ItemList();
        }
    }
}
