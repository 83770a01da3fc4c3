using System.Collections.Generic;
using Gameplay.Area;
using Gameplay.Character;
using Gameplay.CommanderSkill;
using Gameplay.Level;
using Gameplay.Skill;
using Gameplay.Unit;

namespace Gameplay.AI
{
    /// <summary>
    /// A commander skill: a squad order the player puts on a cell. It may first wait for its cells
    /// (pre-execution), then executes on them: older skills override Execute(cell)/Stop, newer ones
    /// DoExecute(params), OnStop, OnStopPreExecute, Update and CanExecute. While executing it is
    /// updated each frame by AICommanderSkillManager; IsImmediatelyEnd ends it right after its
    /// execution.
    /// </summary>
    public abstract class CommanderSkillBase
    {
        protected readonly CommanderSkillInfo SkillInfo;
        public int SkillID => SkillInfo.SkillID;
        public virtual string SkillName => GetType().Name;
        public bool CanPreExecuting = true;
        public bool IsImmediatelyEnd = true;
        public SkillAudioType SkillAudioType = SkillAudioType.Attack;
        /// <summary>How many cells the player puts the skill on.</summary>
        public int InteractCount = 1;
        public bool IsExecuting { get; private set; }
        public bool IsPreExecuting { get; private set; }

        protected CommanderSkillBase(CommanderSkillInfo commanderSkillInfo) { SkillInfo = commanderSkillInfo; }

        public virtual void Execute(int cellIndex) => Execute(new CommanderSkillParams { CellIndex = cellIndex, CellIndices = { cellIndex } });

        public void Execute(CommanderSkillParams skillParams)
        {
            int first = skillParams.CellIndex >= 0 ? skillParams.CellIndex : skillParams.CellIndices.Count > 0 ? skillParams.CellIndices[0] : -1;
            if (CanPreExecuting && !CanExecute(first)) return;
            StartExecute();
            DoExecute(skillParams);
            if (IsImmediatelyEnd) EndExecute();
        }

        /// <summary>Called off: a waiting skill undoes its waiting, an executing one its execution.</summary>
        public virtual void Stop()
        {
            if (IsExecuting) OnStop();
            else if (IsPreExecuting) OnStopPreExecute();
            EndExecute();
            IsPreExecuting = false;
            AICommanderSkillManager.Instance.OnSkillEnd(this);
        }

        public virtual bool CanExecute(int cellIndex = -1) => cellIndex >= 0;
        protected virtual void DoExecute(CommanderSkillParams skillParams) { }
        protected virtual void OnStop() { }
        protected virtual void OnStopPreExecute() { }
        public virtual void Update(float deltaTime) { }

        protected void StartExecute()
        {
            IsPreExecuting = false;
            IsExecuting = true;
            AICommanderSkillManager.Instance.OnSkillStart(this);
            LogSkillExecution("starts");
        }

        /// <summary>Ends the execution; backToPreExecute puts the skill back to waiting for its cells (a refused order).</summary>
        protected void EndExecute(bool backToPreExecute = false)
        {
            if (!IsExecuting) return;
            IsExecuting = false;
            IsPreExecuting = backToPreExecute && CanPreExecuting;
            foreach (var unit in GetSelfUnits())
                if (unit.unitLevelData.IsExecutePlayerSkillID == SkillID) AICommanderSkillManager.Instance.RemoveExecuteSkill(unit);
            if (!IsPreExecuting) AICommanderSkillManager.Instance.OnSkillEnd(this);
            LogSkillExecution(IsPreExecuting ? "waits for another cell" : "ends");
        }

        /// <summary>The units the player orders.</summary>
        protected List<GameUnit> GetSelfUnits() => new List<GameUnit>(GameUnitManager.instance.canControlUnits.unitList);

        protected Map GetCurrentMap() => LevelManager.Instance.CurrentLevel?.Map;

        /// <summary>The unit may stand on the cell's ground and a way leads toward it.</summary>
        protected bool SampleCanUnitMoveTo(GameUnit unit, int cellIndex)
        {
            if (cellIndex < 0 || !AreaManager.instance.pathMapManager.pathMaps.TryGetValue(unit.commonData.crossTag ?? "", out var pathMap) || !pathMap.CanCross(cellIndex)) return false;
            return cellIndex == unit.transData.cellIndex || PathFinder.FindPath(cellIndex, unit).Count > 0;
        }

        /// <summary>The cell is free and the unit can walk onto it.</summary>
        protected bool CanUnitMoveTo(GameUnit unit, int cellIndex) => AIUtils.CheckPathExits(unit, cellIndex) && PathFinder.CanPass(cellIndex, unit);

        protected void LogSkillExecution(string message) => DebugUtil.Log($"[{SkillName} {SkillID}] {message}");

        /// <summary>The unit is set on an enemy: it takes it as its enemy and closes in until its weapon reaches it.</summary>
        protected void ExecuteInEnemyCellState(GameUnit unit, GameUnit enemy)
        {
            unit.controlData.targetEnemy = enemy;
            unit.statusData.isAttackActive = true;
            var data = AIManager.Instance.GetBattleData(unit);
            if (data != null)
            {
                data.State.CurState = EAIState.PlayerOrder;
                data.State.CurAction = EAIAction.Attack;
                data.Target.SwitchTargetID(enemy.GetID());
            }
            AIMoveHelper.MoveToTarget(unit, enemy, true);
        }

        /// <summary>The unit is sent to a cell: its preset cell becomes it and it walks there.</summary>
        protected void ExecuteInEmptyCellState(GameUnit unit, int cellIndex)
        {
            var data = AIManager.Instance.GetBattleData(unit);
            if (data == null)
            {
                AIMoveHelper.MoveToCell(unit, cellIndex, true);
                return;
            }
            data.State.CurState = EAIState.PlayerOrder;
            data.State.CurAction = EAIAction.Move;
            data.PresetTarget.SwitchTargetCell(cellIndex);
            data.MoveToPresetTargetCell();
        }
    }

    /// <summary>The commander skills under way, updated each frame, and which skill each unit carries out.</summary>
    public class AICommanderSkillManager : Singlenton<AICommanderSkillManager>
    {
        readonly List<CommanderSkillBase> _skills = new List<CommanderSkillBase>();

        public void AddExecuteSkill(GameUnit unit, int skillId) => unit.unitLevelData.IsExecutePlayerSkillID = skillId;
        public void RemoveExecuteSkill(GameUnit unit) => unit.unitLevelData.IsExecutePlayerSkillID = 0;

        internal void OnSkillStart(CommanderSkillBase skill) { if (!_skills.Contains(skill)) _skills.Add(skill); }
        internal void OnSkillEnd(CommanderSkillBase skill) => _skills.Remove(skill);
        public void StopAll() { foreach (var skill in _skills.ToArray()) skill.Stop(); }

        public void Update(float deltaTime)
        {
            foreach (var skill in _skills.ToArray()) skill.Update(deltaTime);
        }
    }

    /// <summary>Whether the AI may cast a skill now at a cell or a unit: the skill can be released and the cell lies within its release distance.</summary>
    public class AISkillCheck : Singlenton<AISkillCheck>
    {
        static bool InReach(Gameplay.Skill.SkillHandle handle, int cellIndex) =>
            cellIndex >= 0 && AIUtils.GetDistance(handle.owner.transData.cellIndex, cellIndex) <= handle.runtimeData.configData.ReleaseArea * handle.owner.fightData.skillReleaseDistanceScale;

        public bool SkillToCellCanRelease(Gameplay.Skill.SkillHandle handle, int cellIndex) => handle.canRelease && InReach(handle, cellIndex);

        public bool SkillToTargetCanRelease(Gameplay.Skill.SkillHandle handle, GameUnit target) =>
            handle.canRelease && target != null && !target.statusData.isDead && InReach(handle, target.transData.cellIndex);
    }
}

namespace Gameplay.CommanderSkill
{
    /// <summary>A commander skill's identity (CommanderSkillID 911-919).</summary>
    public class CommanderSkillInfo
    {
        public readonly int SkillID;
        public CommanderSkillInfo(int skillId) { SkillID = skillId; }
    }
}
