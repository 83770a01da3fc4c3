/*
 * Shows every item of an ItemList in one scroll list. OpenWithoutClassify opens the window on the
 * popup root with the list as show data, then waits until IsShow() turns false, so an awaiting
 * caller resumes only after the window closes. OnShow flattens the list into _items, which the
 * scroll view's count and update functions read.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework;
using RenterelSDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Items just received, all sources in one list (not grouped); the open call waits until the window is closed.</summary>
public class UI_GetItemWindow_New2Controller : UIWindow
{
    public RenterelScrollView ScrollView_Item;
    public Button Button_Close;
    readonly List<Item> _items = new List<Item>();

    public static async UniTask OpenWithoutClassify(ItemList itemList)
    {
        var window = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_GetItemWindow_New2, itemList, UIManager.ECanvasRoot.Popup);
        // A null window returns at once instead of waiting.
        if (window != null) await UniTask.WaitUntil(() => !window.IsShow());
    }

    protected override void OnInit()
    {
        ScrollView_Item = GetComponent<RenterelScrollView>("ScrollView_Item");
        Button_Close = GetComponent<Button>("Button_Close");
        BindButton(Button_Close, () => CloseWindow());
        ScrollView_Item.SetItemCountFunc(() => _items.Count);
        ScrollView_Item.SetUpdateFunc((index, item) => new GenericItem(item.gameObject).SetInfo(_items[index].ID, _items[index].Count));
    }

    protected override void OnShow(object data = null)
    {
        // Cleared first so a reopened window drops the previous items; data that is not an
        // ItemList shows no cells.
        _items.Clear();
        if (data is ItemList list)
            foreach (var counts in list.Lists) _items.AddRange(new ListItem(counts).List);
        ScrollView_Item.UpdateData();
    }
}
