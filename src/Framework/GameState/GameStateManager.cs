using System;
using Cysharp.Threading.Tasks;

/// <summary>The game's top-level state (main scene, story, ...): one at a time, the old one left before the new one is entered.</summary>
public class GameStateManager : Singlenton<GameStateManager>
{
    GameStateBase _cur;

    public GameStateBase GetCurState() => _cur;

    public void ChangeState(GameStateBase state)
    {
        _cur?.Exit();
        _cur = state;
        state?.Enter();
    }
}

public abstract class GameStateBase
{
    public virtual void Enter() { }
    public virtual void Exit() { }
}

/// <summary>
/// The main scene (its music, startMusic, is the scene's own): the start screen goes with its scene, the main screen (UI_MainPanel) opens
/// unless the caller sets the scene up itself (isDefaultInit false), then the jump callback runs.
/// </summary>
public class GameStateMainScene : GameStateBase
{
    readonly bool _isDefaultInit;
    readonly Func<UniTask> _jumpCallback;

    public GameStateMainScene(bool startMusic = true, bool isDefaultInit = true, Func<UniTask> jumpCallback = null)
    {
        _isDefaultInit = isDefaultInit;
        _jumpCallback = jumpCallback;
    }

    public override async void Enter()
    {
        await CommonUtils.CloseUIWithScene(UINameConst.UI_StartGameInterface);
        if (_isDefaultInit) await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_MainPanel);
        if (_jumpCallback != null) await _jumpCallback();
    }
}
