using Gameplay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A task row of the task window: the task's text and progress, its first reward, the claim
/// button while it can be claimed and the claimed mark once it is.
/// </summary>
public class UITaskNodeLogic : MonoBehaviour
{
    public struct TaskOpenData
    {
        public TaskInfo Task;
        public bool CanClaim;
        public TaskOpenData(TaskInfo task, bool canClaim) { Task = task; CanClaim = canClaim; }
    }

    TMP_Text _desc, _progress;
    Button _claim;
    GameObject _claimed;
    GenericItem _reward;
    protected TaskInfo _task;
    bool _canClaim = true;

    public void Init()
    {
        if (_desc != null) return;
        _desc = CommonUtils.GetComponent<TMP_Text>(gameObject, "Text_Desc");
        _progress = CommonUtils.GetComponent<TMP_Text>(gameObject, "Text_Progress");
        _claim = CommonUtils.GetComponent<Button>(gameObject, "Button_Claim");
        _claimed = CommonUtils.GetGameObject(gameObject, "Image_Claimed");
        _reward = new GenericItem(CommonUtils.GetGameObject(gameObject, "GenericItem"));
        SetButtons();
    }

    public void SetButtons() => CommonUtils.BindButton(_claim, () => { if (_task != null) TaskManager.Instance.ClaimTaskReward(_task.TaskID); });

    public void SetData(TaskOpenData data)
    {
        _canClaim = data.CanClaim;
        SetData(data.Task);
        Refresh();
    }

    public void SetData(TaskInfo task) => _task = task;

    public void Refresh()
    {
        TaskManager.Instance.SetTaskRequestCount(_task, out var progress, out var target);
        _desc.text = CommonUtils.GetLocalizeText(_task.Cfg.Describe, _task.Cfg.CheckParam1, _task.Cfg.CheckParam2, _task.Cfg.CheckParam3);
        _progress.text = progress + "/" + target;
        _claim.gameObject.SetActiveEx(_canClaim && _task.Status == TaskState.Available);
        _claimed.SetActiveEx(_task.Status == TaskState.Claimed);
        if (_task.ItemList.Count > 0)
        {
            var reward = _task.ItemList[0];
            _reward.SetInfo(reward.ID, reward.Count, () => GenericItemEx.OpenItemInfoNew(_reward, reward.ID));
        }
    }
}

/// <summary>An achievement row: a task row of the achievement list.</summary>
public class UIAchievementNodeLogic : UITaskNodeLogic { }
