using System;
using Cysharp.Threading.Tasks;
using RenterelSDK;

/// <summary>A state of the game (main scene, story ...): entered and left by GameStateManager.</summary>
public abstract class GameStateBase
{
    public abstract void Enter();
    public virtual void Exit() { }
}

/// <summary>The game's current state.</summary>
public class GameStateManager : Singlenton<GameStateManager>
{
    GameStateBase _cur;

    public GameStateBase GetCurState() => _cur;

    public void ChangeState(GameStateBase state)
    {
        _cur?.Exit();
        _cur = state;
        DebugUtil.Log("game state: {0}", state.GetType().Name);
        state.Enter();
    }
}

/// <summary>The main scene: its music, then the jump it was entered for (e.g. to a level).</summary>
public class GameStateMainScene : GameStateBase
{
    readonly bool _startMusic;
    readonly Func<UniTask> _jumpCallback;

    public GameStateMainScene(bool startMusic = true, bool isDefaultInit = true, Func<UniTask> jumpCallback = null)
    {
        _startMusic = startMusic;
        _jumpCallback = jumpCallback;
    }

    public override void Enter()
    {
        if (_startMusic) AudioManager.Instance.PlayAudio("BGM_Main", EAudioType.Bgm);
        _jumpCallback?.Invoke().Forget();
    }
}

/// <summary>Where the game jumps from links (first-time flow, item sources).</summary>
public static class JumpToManager
{
    public static async UniTask JumpFuncAsync(cfg.JumpFuncType type, int param)
    {
        switch (type)
        {
            case cfg.JumpFuncType.FightLevel2:
                await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_BeforeFight, param);
                break;
        }
    }
}
