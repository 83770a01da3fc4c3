using Cysharp.Threading.Tasks;
using Gameplay.Level;

/// <summary>The team and commander skill pick before a level: what it was opened for.</summary>
public class UI_TeamAndSkillSelectController : UIWindow
{
    public class OpenData
    {
        public TeamMode Mode;
        public bool IsFight;
        public LevelInfo LevelInfo;
        public bool IsSweep;
        public int Param;
        public E_UIOriginator Originator;
    }

    public OpenData Data { get; private set; }

    public static UniTask<UIWindow> Open(TeamMode mode, bool isFight, LevelInfo levelInfo, bool isSweep, int param, E_UIOriginator originator) =>
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_TeamAndSkillSelect,
            new OpenData { Mode = mode, IsFight = isFight, LevelInfo = levelInfo, IsSweep = isSweep, Param = param, Originator = originator });

    protected override void OnInit() => BindButton("Button_FightStart", OnClickFight);

    protected override void OnShow(object data = null) => Data = data as OpenData;

    /// <summary>A pick made for a fight starts it: the level is entered and the pick closes.</summary>
    void OnClickFight()
    {
        if (Data?.IsFight == true && Data.LevelInfo != null)
            LevelManager.Instance.TryEnterLevel(Data.LevelInfo.Cfg.Id, () => CloseWindow(UIWindowCloseType.Normal));
    }
}
