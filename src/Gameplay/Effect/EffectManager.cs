using UnityEngine;

namespace Gameplay.Effect
{
    /// <summary>The battle's effects: they live under one root object, hidden while a result screen is up.</summary>
    public class EffectManager
    {
        public static readonly EffectManager instance = new EffectManager();
        GameObject _root;

        public GameObject rootObj => _root != null ? _root : _root = new GameObject("EffectRoot");
    }
}
