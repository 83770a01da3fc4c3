/*
 * Keeps one black or white transition window open across a scene change and runs its fade steps.
 * EnterBlackTransition or EnterWhiteTransition must be awaited first. They open the window and
 * only then mark the transition active. Each fade call returns at once unless that flag is set and
 * the window exists. ExitTransition closes the window and clears the flag.
 */
using Cysharp.Threading.Tasks;
using PhxhSDK;
using UIRES;

public class ShowTransitionMgr : PhxhSDK.Singlenton<ShowTransitionMgr>
{
    private UI_TransitionController _curUIWindow;

    private bool _isInTransition;
    /// <summary>
    /// Records the flag passed on entry; ExitTransition does not reset it.
    /// </summary>
    private bool _isField = false;

    public bool IsField => _isField;

    async UniTask _OpenUITransition(UI_TransitionController.ShowType showType)
    {
        // If Open returns another window type, the as cast leaves null and later fades are
        // skipped.
        _curUIWindow = await UI_TransitionController.Open(showType) as UI_TransitionController;
    }

    void _CloseUITransition()
    {
        if (_curUIWindow is not null)
        {
            _curUIWindow.CloseWindow(true);
        }
    }

    /// <summary>
    /// 进入黑场
    /// </summary>
    public async UniTask EnterBlackTransition(bool isField = false)
    {
        _isField = isField;
        await _OpenUITransition(UI_TransitionController.ShowType.BlackOnly);

        _isInTransition = true;
    }

    public async UniTask EnterWhiteTransition(bool isField = false)
    {
        _isField = isField;
        await _OpenUITransition(UI_TransitionController.ShowType.WhiteOnly);

        _isInTransition = true;
    }

    public void ExitTransition()
    {
        _CloseUITransition();
        _isInTransition = false;
    }

    public async UniTask EnterBlack(float costTime = 0.5f)
    {
        if (!_isInTransition || _curUIWindow is null)
        {
            return;
        }

        await _curUIWindow.EnterBlack(costTime);
    }

    public async UniTask EnterWhite(float costTime = 0.5f)
    {
        if (!_isInTransition || _curUIWindow is null)
        {
            return;
        }
        await _curUIWindow.EnterWhite(costTime);
    }

    public async UniTask ExitBlack(float costTime = 0.5f)
    {
        if (!_isInTransition || _curUIWindow is null)
        {
            return;
        }
        await _curUIWindow.ExitBlack(costTime);
    }

    public async UniTask ExitWhite(float costTime = 0.5f)
    {
        if (!_isInTransition || _curUIWindow is null)
        {
            return;
        }
        await _curUIWindow.ExitWhite(costTime);
    }

    /// <summary>
    /// Runs apart from the black and white state: opens the level transition, waits a fixed 1.75
    /// seconds, closes it by name, and only then calls action.
    /// </summary>
    public async UniTask ShowLevelTransition(UI_LevelTransitionController.OpenType type, System.Action action = null)
    {
        await UI_LevelTransitionController.Open(type);
        await UniTask.WaitForSeconds(1.75f);
        UIManager.Instance.CloseWindow(UINameConst.UI_LevelTransition, true);
        action?.Invoke();
    }
}
