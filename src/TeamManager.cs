using System.Collections.Generic;
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Unit;
using Cysharp.Threading.Tasks;
using Gameplay.AI;
using Gameplay.Common;
using Gameplay.CommanderSkill;
using UnityEngine;

/// <summary>A unit of the fight as a team member: its character data.</summary>
public class TeamUnitInfo
{
    readonly CharacterDataInfo _info;
    public TeamUnitInfo(CharacterDataInfo info) { _info = info; }
    public CharacterDataInfo GetConfigInfo() => _info;
}

/// <summary>
/// The commander skills the fight HUD offers, and the one the player puts: a dragged node opens the
/// skill put, the cells tapped meanwhile (as many as the skill asks for) are its cells, and the
/// release executes it; a skill that needs no cell toggles on and off.
/// </summary>
public class CommonSkillManager
{
    public int[] CommandSkillIDs => TableManager.Instance.Tables.GlobalConfig.CommandSkillIDs;
    readonly Dictionary<int, CommanderSkillBase> _skills = new Dictionary<int, CommanderSkillBase>();
    readonly List<int> _cells = new List<int>();
    CommanderSkillBase _putting;

    /// <summary>The skill of a row of PlayerSkill.json, by its id (a CommanderSkillID).</summary>
    public CommanderSkillBase GetSkill(int id)
    {
        if (_skills.TryGetValue(id, out var skill) || TableManager.Instance.Tables.PlayerSkillConfig.GetOrDefault(id) == null) return skill;
        var info = new CommanderSkillInfo(id);
        return _skills[id] = (CommanderSkillID)id switch
        {
            CommanderSkillID.AttackMove => new AttackArriveSkill(info),
            CommanderSkillID.ActiveAttack => new ActiveAttackSkill(info),
            CommanderSkillID.MultiPointMove => new MultiPointMoveSkill(info),
            _ => null,
        };
    }

    public void OnReadySkillPut(EDReadyPlayerSkill data)
    {
        _cells.Clear();
        _putting = LevelManager.Instance.CurrentLevel?.IsInBattle() == true ? GetSkill(data.playerSkillId) : null;
        if (_putting != null) FightSkillPutManager.Instance.EnterSkillPut(data.playerSkillId);
    }

    public void OnCellInput(int cellIndex)
    {
        if (_putting != null && _cells.Count < _putting.InteractCount) _cells.Add(cellIndex);
    }

    public void OnReleaseSkill(EDReleasePlayerSkill info)
    {
        var skill = _putting;
        _putting = null;
        if (skill == null) return;
        bool put = FightSkillPutManager.Instance.CheckIsSkillPutWindowActive();
        FightSkillPutManager.Instance.ExitSkillPut();
        if (info.isCancel || !put) return;
        if (!skill.CanPreExecuting && skill.IsExecuting) skill.Stop();
        else if (skill.InteractCount == 1 && (_cells.Count > 0 || !skill.CanPreExecuting)) skill.Execute(_cells.Count > 0 ? _cells[0] : -1);
        else if (_cells.Count > 0) skill.Execute(new CommanderSkillParams { CellIndex = _cells[0], CellIndices = new List<int>(_cells) });
    }
}

/// <summary>
/// The player's troop in the fight in play: its units, the selected one, the fight time, and the
/// poster shown while a commander skill is dragged (the fight HUD hides meanwhile).
/// </summary>
public partial class TeamManager : Singlenton<TeamManager>
{
    /// <summary>Set while a commander skill is dragged: the fight HUD is hidden.</summary>
    public static bool IsHideAllUI;
    public readonly CommonSkillManager CommonSkillMgr = new CommonSkillManager();
    public int SelectID { get; private set; }
    public bool IsPosterOpen { get; private set; }

    public List<GameUnit> GetFightList() => GameUnitManager.instance.infightUnits.GetListByTroop(ETroopsId.Self);

    /// <summary>Selects the own unit with the id (0: none).</summary>
    public void SetSelectID(int id)
    {
        SelectID = id;
        var level = LevelManager.Instance.CurrentLevel;
        if (level == null) return;
        var unit = id == 0 ? null : GameUnitManager.instance.infightUnits.Search((uint)id);
        if (unit != null) level.SelectUnit(unit);
        else level.UnSelectUnit();
    }

    /// <summary>The player's character data of a unit of the selected team, null for a unit that is not one.</summary>
    public CharacterDataInfo GetCharacterDataInfo(uint uid)
    {
        var unit = GameUnitManager.instance.infightUnits.Search(uid);
        var team = TeamEditManager.Instance.GetSelectTeam();
        if (unit == null || team == null || !team.Characters.Contains((uint)unit.localId)) return null;
        return CharacterDataInfoManager.Instance.DataDic.TryGetValue((uint)unit.localId, out var info) ? info : null;
    }

    /// <summary>The fighter as a team member: the player's character data of its level id (null for a fighter the player does not own).</summary>
    public TeamUnitInfo GetTeamUnitInfoByUid(uint uid)
    {
        var unit = GameUnitManager.instance.infightUnits.Search(uid);
        CharacterDataInfo info = null;
        if (unit != null) CharacterDataInfoManager.Instance.DataDic.TryGetValue((uint)unit.localId, out info);
        return new TeamUnitInfo(info);
    }

    public int GetFightPastMinute() => (int)(LevelManager.Instance.CurrentLevel?.LevelTime ?? 0) / 60;
    public int GetFightPastSecond() => (int)(LevelManager.Instance.CurrentLevel?.LevelTime ?? 0) % 60;

    public void OpenFightPosterUI()
    {
        IsPosterOpen = true;
        LevelUIManager.Instance.SetHudVisible(false);
    }

    public void CloseFightPosterUI(bool showHud = true)
    {
        IsPosterOpen = false;
        if (showHud) LevelUIManager.Instance.SetHudVisible(true);
    }

    /// <summary>Whether the touch is on the shown cancel zone of the start window.</summary>
    public bool CheckIsOnCancel()
    {
        var window = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_StartBtn_CMSBtn) as UI_StartBtn_CMSBtnController;
        var zone = window?.GoCancelSkill;
        return zone != null && zone.activeInHierarchy
            && RectTransformUtility.RectangleContainsScreenPoint(zone.GetComponent<RectTransform>(), InputManager.Instance.GetTouchPosition(), CameraManager.Instance.UICamera);
    }
}

/// <summary>The team windows of the fight.</summary>
public static class FightTeamManager
{
    /// <summary>Shows the fight team window once the battle begins.</summary>
    public static void ActiveFightTeamWindow() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UIFightTeam).Forget();
}
