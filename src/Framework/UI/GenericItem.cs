using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Gameplay.Net;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The item cell the windows share: the item's name and count; a tap runs the given action.</summary>
public class GenericItem : UIGameObjectWrapper
{
    public TMP_Text TextCount;
    readonly TMP_Text _textName;
    readonly Button _button;
    public int ItemID { get; private set; }

    public GenericItem(GameObject root) : base(root)
    {
        TextCount = GetComponent<TMP_Text>("Text_Count");
        _textName = GetComponent<TMP_Text>("Text_Name");
        _button = GetComponent<Button>("");
    }

    public void SetInfo(int id, int count, Action onClick = null)
    {
        ItemID = id;
        var data = TableManager.Instance.Tables.Item.GetOrDefault(id);
        if (_textName != null) _textName.text = data != null ? CommonUtils.GetLocalizeText(data.NameLocal) : id.ToString();
        if (TextCount != null) TextCount.text = count.ToString();
        CommonUtils.BindButton(_button, onClick);
    }

    public void SetInfo(cfg.ActorCfg.DataItem data, int count, Action onClick = null) => SetInfo(data?.ID ?? 0, count, onClick);
}

public static class GenericItemEx
{
    /// <summary>A tap on an item cell: the item's details.</summary>
    public static void OpenItemInfoNew(GenericItem item, int itemId) => UI_UsingItemController.Open(itemId, null, isShowDetail: true).Forget();
}

/// <summary>The currency bar at the top of a window: the player's count of each item it is set to.</summary>
public class UI_CurrencyList : MonoBehaviour
{
    readonly List<int> _ids = new List<int>();

    public void SetData(params int[] itemIds)
    {
        _ids.Clear();
        _ids.AddRange(itemIds);
    }

    public void Refresh()
    {
        for (int i = 0; i < _ids.Count; i++)
        {
            var text = CommonUtils.GetComponent<TMP_Text>(gameObject, "Currency" + i + "/Text_Count");
            if (text != null) text.text = Actor.Instance.Item.GetItemCount(_ids[i]).ToString();
        }
    }

    public void Dispose() => _ids.Clear();
}

/// <summary>Designers' switch: show config ids on list rows.</summary>
public static class DisplayIDForCeHua
{
    public static bool IsDisplayID;
}
