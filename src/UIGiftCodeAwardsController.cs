/*
 * Shows gift-code awards: OnShow keeps the ItemCounts it is given (reusing the last one when data
 * is null) and fills up to three slots with item objects and a joined label, while both buttons
 * just close the window.
 */
using TMPro;
using UnityEngine;
using RenterelSDK;
using UnityEngine.UI;
using Framework;
using DG.Tweening;
using YooAsset;
using Cysharp.Threading.Tasks;
using Gameplay;

public class UIGiftCodeAwardsController : UIWindow
{
    private Button mSureBtn;
    private Button mCloseBtn;
    private ItemCounts mItems;
    protected override void OnInit()
    {
        mSureBtn = GetComponent<Button>("bg/SureBtn");
        mCloseBtn = GetComponent<Button>("ReturnBtn");

        //绑定按键音效
        BindButton(mSureBtn, OnSureBtnClose);
        BindButton(mCloseBtn, OnReturnBtnClose);
    }
    void OnReturnBtnClose()
    {
        CloseWindow();
    }
    void OnSureBtnClose()
    {
        CloseWindow();
    }

    protected override void OnShow(object data = null)
    {
        if(data!=null)
        {
            mItems = data as ItemCounts;
        }
        RefreshMaterial(mItems);
    }

    async void RefreshMaterial(ItemCounts mItems)
    {
        var allName = "";
        // Only three slots, named 1 to 3, exist; awards past the third get no slot and no name.
        for (int i = 0; i < 3; i++)
        {
            GameObject itemParent = FindObj(string.Format("UI_Materals/{0}", (i+1).ToString()));
            // Old children go first so reshowing does not stack items.
            CommonUtils.DestoryAllChildGameObject(CommonUtils.GetGameObject(itemParent, "item"));
            if (i < mItems.Ids.Count)
            {                
                itemParent.SetActive(true);
                var item = await ItemObj.InitItemObjFromPrefab((int)mItems.Ids[i], CommonUtils.GetGameObject(itemParent, "item"));

                // Counts is read in step with Ids; awards A×5 and B×1 give "AX5, BX1".
                allName +=   (i > 0 ? ", " : "") + CommonUtils.GetLocalizeText(Singlenton<TableManager>.Instance.Tables.Item.Get((int)mItems.Ids[i]).NameLocal)+"X"+mItems.Counts[i].ToString();
            }
            else
                itemParent.SetActive(false);
        }
        GetComponent<TMP_Text>("Text_AwardsText").text = allName;
    }

    protected override void OnRefresh(object data = null)
    {

    }

}
