/*
 * Shows a list of shop items, passed in when the window opens, in a scroll view whose rows are
 * created and reused through callbacks. OnShow stores the item list, clears old content children,
 * registers the per-row update, count and button callbacks, then asks the scroll view to update.
 * Each row refresh draws the item's character head and price, and records which item that row
 * GameObject now shows. A click on a row's button uses that record to map the row back to its
 * item.
 */
using cfg;
using Gameplay;
using PhxhSDK;
using System.Collections.Generic;
using UnityEngine;

public class UI_PatioController : UIWindow
{
    /// <summary>
    /// Source list for the scroll view; the row count and each row's data are read from here, and
    /// it is replaced on every show.
    /// </summary>
    private List<NormalShopItemData> mShopDataList;
    private PhxhScrollView _mCurrentScrollView;
    private GameObject mCurrentScrollViewContentObj;

    /// <summary>
    /// Row GameObjects are reused, so each entry is overwritten with whatever item the row last
    /// displayed rather than accumulating new keys.
    /// </summary>
    private Dictionary<GameObject, NormalShopItemData> mShopItemGoDataDic;

    protected override void OnInit()
    {
        UI_PatioBinder.GetComponents(this);
        mShopDataList = new List<NormalShopItemData>();
        mShopItemGoDataDic = new Dictionary<GameObject, NormalShopItemData>();
        _mCurrentScrollView = GetComponent<PhxhScrollView>("Scroll View");
        mCurrentScrollViewContentObj = FindObj("Scroll View/Viewport/Content");
    }

    protected override void OnShow(object data)
    {
        NormalShopDataForGacha normalShopDataForGacha = data as NormalShopDataForGacha;
        mShopDataList = normalShopDataForGacha.normalShopItemDatas;
        CreateScrollView();
    }

    private void CreateScrollView()
    {
        if (null != mCurrentScrollViewContentObj)
        {
            // Removes rows left over from a previous show before the callbacks are bound again.
            CommonUtils.DestoryAllChildGameObject(mCurrentScrollViewContentObj);
        }

        SetScrollView();
        RefreshScrollview();
    }

    private void SetScrollView()
    {
        // These three callbacks are how the scroll view pulls data: count for how many rows,
        // update for filling one row, button for wiring a row's click.
        _mCurrentScrollView.SetUpdateFunc(RefreshItem);
        _mCurrentScrollView.SetItemCountFunc(GetCountFunc);
        _mCurrentScrollView.SetButton(SetScrollviewItemButton);
    }

    private void RefreshScrollview()
    {
        _mCurrentScrollView.UpdateData(false);
    }

    private int GetCountFunc()
    {
        // An empty list yields zero rows.
        return mShopDataList.Count;
    }

    private void SetScrollviewItemButton(GameObject obj)
    {
        GameObject clickBtnGo = CommonUtils.GetGameObject(obj, "ClickBtn");
        // The row itself is passed as the click argument, so the handler can find it in the
        // row-to-item dictionary.
        BindButton(clickBtnGo, OnShopItemClick, obj);
    }

    private void OnShopItemClick(GameObject obj)
    {
        // Resolves the clicked row to the item that RefreshItem last wrote into it.
        NormalShopItemData normalShopItemData = mShopItemGoDataDic[obj];
    }

    private void RefreshItem(int index, RectTransform item)
    {
        item.gameObject.SetActive(true);
        // Index comes from the scroll view and falls within 0 to Count-1 of the list given by
        // GetCountFunc.
        NormalShopItemData normalShopData = mShopDataList[index];
        RefreshSingleItem(item.gameObject, normalShopData);
        //这个下标与item挂钩
        mShopItemGoDataDic[item.gameObject] = normalShopData;
    }

    //刷新单个
    private void RefreshSingleItem(GameObject gameObject, NormalShopItemData normalShopData)
    {
        //头像
        UIHeadInfo headInfo = new UIHeadInfo((uint)CommonUtils.GetItemCharacterCfgId(normalShopData.id))
        {
            IsShowBg = false
        };
        var head = CommonUtils.GetComponent<UIHeadItemNode>(gameObject, "Head/UIHeadItemNode");
        if (head)
        {
            // The head info built above maps the item id to a character config id, and that drives
            // the head display.
            var logic = head.gameObject.AddComponent<UIHeadItemNodeLogic>();
            logic.GetComponents();
            logic.SetData(headInfo);
            logic.Refresh();
        }

        //价格 normalShopData.price
        var priceText = CommonUtils.GetComponent<TMPro.TMP_Text>(gameObject, "Price");
        // Price is shown as the raw number with no currency formatting.
        priceText.text = normalShopData.price.ToString();
    }

    protected override void OnRefresh(object data = null)
    {
        
    }

    protected override void OnHide()
    {
        
    }
}
