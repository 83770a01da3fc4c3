/*
 * Each played effect is an empty GameObject named after its path, placed under the given parent or
 * else under a root that is created on first use. Effects with a positive lifeTime are kept in
 * _timed. LogicUpdate counts their time down and destroys each one that runs out. Clear destroys
 * every timed effect and the root, and a later call makes a new root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Effect
{
    /// <summary>The fight's effects: each played effect is an object under rootObj at its place, removed when its time is up (0: stays).</summary>
    public class EffectManager
    {
        public static readonly EffectManager instance = new EffectManager();
        GameObject _root;
        readonly List<(GameObject obj, float remain)> _timed = new List<(GameObject, float)>();

        public GameObject rootObj => _root != null ? _root : _root = new GameObject("[Effects]");

        public GameObject PlayEffect(string path, Vector3 pos, Quaternion rot, Transform parent = null, float lifeTime = 0)
        {
            var obj = new GameObject(path);
            obj.transform.SetParent(parent != null ? parent : rootObj.transform, false);
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            if (lifeTime > 0) _timed.Add((obj, lifeTime));
            DebugUtil.Log("effect {0} at {1}", path, pos);
            return obj;
        }

        public GameObject PlayEffectById(int effectId, Vector3 pos, Quaternion rot, Transform parent = null) => PlayEffect("Effect_" + effectId, pos, rot, parent);

        public void LogicUpdate(float dt)
        {
            // The loop runs backwards so that RemoveAt(i) cannot shift an entry that has not been
            // visited yet. Each entry is a value tuple, so the reduced time has to be stored back
            // into _timed[i]. For example, remain 0.5 and dt 0.2 leave 0.3, and a later 0.3 step
            // reaches 0 and destroys the object.
            for (int i = _timed.Count - 1; i >= 0; i--)
            {
                var (obj, remain) = _timed[i];
                if ((remain -= dt) > 0) { _timed[i] = (obj, remain); continue; }
                if (obj != null) Object.Destroy(obj);
                _timed.RemoveAt(i);
            }
        }

        public void Clear()
        {
            foreach (var (obj, _) in _timed) if (obj != null) Object.Destroy(obj);
            _timed.Clear();
            if (_root != null) Object.Destroy(_root);
            _root = null;
        }
    }
}
