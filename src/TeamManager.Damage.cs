using System.Collections.Generic;
using UnityEngine;

/// <summary>The fight's damage numbers: text objects made from the damage view and the ones each widget shows.</summary>
public partial class TeamManager
{
    const string DamageTxtView = "UI/Fight/UIDamageTxt";
    static readonly Dictionary<int, List<GameObject>> _showTxtObjs = new Dictionary<int, List<GameObject>>();

    /// <summary>A new damage number object (its TextDamage, TextCritDamage and TextBlockDamage texts).</summary>
    public static GameObject GetDamageTxtObj() => Object.Instantiate(Resources.Load<GameObject>(DamageTxtView));

    /// <summary>Records the damage number object as shown by the widget with the instance id.</summary>
    public static void AddShowTxtObj(int ownerId, GameObject go)
    {
        if (!_showTxtObjs.TryGetValue(ownerId, out var list)) _showTxtObjs[ownerId] = list = new List<GameObject>();
        list.Add(go);
    }
}
