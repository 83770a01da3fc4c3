/*
 * Calls registered actions every frame from one scene object created on first use. AddAction files
 * an action under its type, and Update runs the LogicUpdate list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PhxhSDK
{
    public enum EActionType { LogicUpdate }

    /// <summary>Runs plain code each frame: the actions added for LogicUpdate are called from the helper object's Update.</summary>
    public class MonoHelper : MonoBehaviour
    {
        static MonoHelper _instance;
        /// <summary>
        /// Unity's null check also catches a destroyed helper, so a new one is created then.
        /// </summary>
        public static MonoHelper instance => _instance != null ? _instance : _instance = new GameObject("[MonoHelper]").AddComponent<MonoHelper>();

        readonly Dictionary<EActionType, List<Action>> _actions = new Dictionary<EActionType, List<Action>>();

        public void AddAction(EActionType type, Action action)
        {
            if (!_actions.TryGetValue(type, out var list)) _actions[type] = list = new List<Action>();
            // Adding an action twice makes it run twice; RemoveAction drops one copy.
            list.Add(action);
        }

        public void RemoveAction(EActionType type, Action action)
        {
            if (_actions.TryGetValue(type, out var list)) list.Remove(action);
        }

        void Update()
        {
            // The copy lets actions add or remove actions mid-loop; changes apply next frame.
            if (_actions.TryGetValue(EActionType.LogicUpdate, out var list))
                foreach (var action in list.ToArray()) action();
        }
    }
}
