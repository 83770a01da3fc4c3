using Cysharp.Threading.Tasks;
using Gameplay.Unit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skill-put window: shown while the player picks the cell for a unit's skill (or a command
/// skill's id). It registers itself with FightSkillPutManager; Cancel leaves the put.
/// </summary>
public class UISkillPutController : UIWindow
{
    public TMP_Text Text_Tip;
    public Button Button_Cancel;
    object _put;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UISkillPut);

    protected override void OnInit()
    {
        Text_Tip = transform.Find("Text_Tip")?.GetComponent<TMP_Text>();
        Button_Cancel = transform.Find("Button_Cancel")?.GetComponent<Button>();
        Button_Cancel?.onClick.AddListener(() => FightSkillPutManager.Instance.ExitSkillPut());
        FightSkillPutManager.Instance.SetSKillPutWindow(this);
    }

    /// <summary>A cell tapped while the put is shown belongs to the put (false when hidden): a unit's skill is used there and the put ends.</summary>
    public bool PutOnCell(int cellIndex)
    {
        if (!IsShow()) return false;
        if (_put is not GameUnit unit) return true;
        Gameplay.Skill.SkillManager.instance.UseSkill(unit, cellIndex);
        FightSkillPutManager.Instance.ExitSkillPut();
        return true;
    }

    protected override void OnRefresh(object data = null) => OnShow(data);

    protected override void OnShow(object data = null)
    {
        _put = data;
        if (Text_Tip == null) return;
        Text_Tip.text = data is GameUnit unit ? $"Choose a cell for {unit.commonData.name}'s skill" : $"Choose a cell for command skill {data}";
    }
}
