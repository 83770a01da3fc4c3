using System;
using static cfg.FunctionLockCfg;
using Gameplay.Net;
using UnityEngine;

namespace Gameplay.FunctionLock
{
    /// <summary>Functions open at the player level their row in the FunctionLock table names; a function with no row is open.</summary>
    public partial class FunctionLockManager : Singlenton<FunctionLockManager>
    {
        public bool IsUnlock(E_Function function)
        {
            var row = TableManager.Instance.Tables.FunctionLock.GetOrDefault((int)function);
            return row == null || Actor.Instance.Base.GetProp(NORSANIX.ActorProp.Level) >= row.UnlockLevel;
        }
    }

    /// <summary>The lock shown over a window's entry to a function while it is closed.</summary>
    public class FunctionLock
    {
        readonly GameObject _lockNode;
        public FunctionLock(GameObject lockNode) => _lockNode = lockNode;

        public void SetInfo()
        {
            var tag = _lockNode != null ? _lockNode.GetComponent<FunctionLockTag>() : null;
            if (tag == null || !Enum.TryParse(tag.text, out E_Function function)) return;
            _lockNode.SetActiveEx(!FunctionLockManager.Instance.IsUnlock(function));
        }
    }

    /// <summary>Names, as its text in the view, the function a lock node stands for.</summary>
    public class FunctionLockTag : MonoBehaviour
    {
        public string text { get; set; }
    }
}
