/*
 * Lazily created singleton that forwards show and hide requests to one registered UIWindow. The
 * Enter and Exit overloads only route through ShowSkillPut and HideSkillPut, and all of them do
 * nothing until SetSKillPutWindow has supplied a window.
 */
using PhxhSDK;

public class FightSkillPutManager
{
    private static FightSkillPutManager _instance;
    /// <summary>
    /// Built on first access and then kept for the rest of the process.
    /// </summary>
    public static FightSkillPutManager Instance => _instance ?? (_instance = new FightSkillPutManager());

    private UIWindow _skillPutWindow;

    private FightSkillPutManager()
    {
    }

    public void ShowSkillPut(object data = null)
    {
        if (_skillPutWindow != null)
        {
            _skillPutWindow.ShowWindow(data);
        }
    }
    
    public void HideSkillPut()
    {
        if (_skillPutWindow != null)
        {
            _skillPutWindow.CloseWindow(false);
        }
    }
    
    public void EnterSkillPut(Gameplay.Unit.GameUnit unit)
    {
        ShowSkillPut(unit);
    }
    
    public void EnterSkillPut(int commandSkillID)
    {
        // The id is boxed and handed to the window as its show data, just as the unit is in the
        // other overload.
        ShowSkillPut(commandSkillID);
    }
    
    public void ExitSkillPut()
    {
        HideSkillPut();
    }

    public void SetSKillPutWindow(UIWindow window)
    {
        _skillPutWindow = window;
    }

    public bool CheckIsSkillPutWindowActive()
    {
        if (_skillPutWindow == null) return false;
        // Reports the registered window's own visibility.
        return _skillPutWindow.IsShow();
    }
}
