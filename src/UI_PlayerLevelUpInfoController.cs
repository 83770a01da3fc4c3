using RenterelSDK;
using cfg.ActorCfg;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// Level-up panel comparing old and new energy maximums and leadership values.
/// </summary>
public class UI_PlayerLevelUpInfoController : UIWindow
{
    public Image Image_Bg;
    public Button Button_Close;
    public TMP_Text Text_Title;
    public TMP_Text Text_NewLevel;
    public TMP_Text Text_PointUp;
    public TMP_Text Text_LastPoint;
    public Image Image_Arrow;
    public TMP_Text Text_NewPoint;
    public TMP_Text Text_CommanderPointUp;
    public TMP_Text Text_LastCommandPoint;
    public Image Image_Arrow2;
    public TMP_Text Text_NewCommandPoint;
    public TMP_Text Text_FirstWords;
    public TMP_Text Text_RewardPoint;
    public TMP_Text Text_LastWords;

    public static async UniTask<UIWindow> Open(int oldLv, int newLv)
    {
        return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(UINameConst.UI_PlayerLevelUp, new Levels(oldLv, newLv), ECanvasRoot.WindowCommon);
    }
    
    Levels _levels;

    protected override void OnBeforeInit(object data = null)
    {
        if (data is Levels)
        {
            _levels = (Levels) data;
        }
    }

    /// <summary>
    /// Carries both levels through the untyped open parameter. Being a struct, it defaults to level
    /// 0 for both if the data is not a Levels.
    /// </summary>
    struct Levels
    {
        public int oldLv;
        public int newLv;

        public Levels(int o, int n)
        {
            oldLv = o;
            newLv = n;
        }
    }
    protected override void OnInit()
    {
        UI_PlayerLevelUpInfoBinder.GetComponents(this);
        BindButton(Button_Close, ()=>
        {
            CloseWindow();
        });
        // Tapping the background also closes the panel.
        BindButton("ImageBg", () =>
        {
            CloseWindow();
        });
    }
    
    protected override void OnShow(object data = null)
    {
        _Refresh();
    }

    protected override void OnRefresh(object data = null)
    {
        
    }

    protected override void OnHide()
    {
        
    }
    void _Refresh()
    {
        _RefreshCurrentLv();
        _RefreshLimit();
    }

    void _RefreshCurrentLv()
    {
        // Pads to three digits, so level 7 shows as "007".
        Text_NewLevel.text = _levels.newLv.ToString("D3");
    }

    void _RefreshLimit()
    {
        var newValue = Singlenton<EnergyManager>.Instance.GetMaxEnergyByLevel(_levels.newLv);
        var originValue = Singlenton<EnergyManager>.Instance.GetMaxEnergyByLevel(_levels.oldLv);
        Text_NewPoint.text = "<color=#ffcc00>" + newValue.ToString() + "</color>";
        Text_LastPoint.text = originValue.ToString();
        // The energy row is hidden when the limit did not change, so only rows with an increase
        // remain visible.
        if (newValue == originValue)
        {
            FindObj("Image_Bg/Info/PintInfo").SetActive(false);
        }
        
        DataActorLevel newLevel = Singlenton<ActorLevelTableHelper>.Instance.Get(_levels.newLv);
        var newLeader = newLevel.Leadership;
        DataActorLevel oldLevel = Singlenton<ActorLevelTableHelper>.Instance.Get(_levels.oldLv);
        var originLeader = oldLevel.Leadership;
        
        Text_LastCommandPoint.text = originLeader.ToString();
        Text_NewCommandPoint.text = "<color=#ffcc00>" + newLeader.ToString() + "</color>";
        // Same rule for leadership: an unchanged value hides its row.
        if (newLeader == originLeader)
        {
            FindObj("Image_Bg/Info/PintInfo1").SetActive(false);
        }
    }

    public override UniTask<bool> OnBack(object data = null)
    {
        return base.OnBack(data);
    }
}
