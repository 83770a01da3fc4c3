/*
 * Shows the item rewards of a finished level on up to two pages, then leaves the level. Open
 * captures the screen before creating the window, and OnInit puts the screen texture on the blur
 * mask. The ItemList handed over in OnBeforeInit is split by ItemSource into first-clear, normal
 * and merged star lists. The first page shows first-clear items on yellow backs followed by normal
 * ones on blue. If star items exist, Continue re-parses with the star flag and the scroll view
 * redraws them on the second yellow back; the next Continue unloads the scene, stops audio and
 * exits the level.
 */
using System.Collections.Generic;
using cfg.ActorCfg;
using DG.Tweening;
using RenterelSDK;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using Gameplay.Level;
using Gameplay.Scene;
using UnityEngine;
using UnityEngine.UI;
using NORSANIX;
using TMPro;

public class UI_GetItemSettleController : UIWindow
{
    public Image Image_WinBG;
    public Image Image_BG;
    public TMP_Text Text_GetReward;
    public RenterelScrollView ScrollView_Reward;
    public Button Button_Continue;
    public TMP_Text Text_Continue;

    private RawImage rawImageGaussianBlurMask;

    private GameObject _goScrollViewContent;

    private ItemList _itemList;

    /// <summary>
    /// _isShowStars picks what the scroll view reads: false means the first-clear list followed by
    /// the normal list, true means the star list alone.
    /// </summary>
    private List<Item> _displayItemFirstList;
    private List<Item> _displayItemAlwaysList;
    private List<Item> _displayItemStarsList;
    bool _isShowStars;

    public static async UniTask<UIWindow> Open(ItemList itemList)
    {
        // Runs before the window exists, ahead of the OnInit step that reads
        // CommonUtils.GetScreenTexture2D into the blur mask.
        CommonUtils.CaptureScreenshot();
        return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(
            UINameConst.UI_GetItemSettle, itemList, UIManager.ECanvasRoot.WindowCommon);
    }
    
    
    protected override void OnBeforeInit(object data = null)
    {
        // Any other payload leaves _itemList null, and _ParseItemList then leaves every page
        // empty.
        if (data is ItemList list)
        {
            _itemList = list;
        }
    }
    
    protected override void OnInit()
    {
        UI_GetItemSettleBinder.GetComponents(this);
        
        rawImageGaussianBlurMask = GetComponent<RawImage>("GaussianBlurMask");
        rawImageGaussianBlurMask.texture = CommonUtils.GetScreenTexture2D();
        
        _goScrollViewContent = CommonUtils.GetGameObject(ScrollView_Reward.gameObject, "Viewport/Content");
        _displayItemFirstList = new List<Item>();
        _displayItemAlwaysList = new List<Item>();
        _displayItemStarsList = new List<Item>();
        
        // With star rewards pending on the first page, the first press only switches to the star
        // page. Otherwise, and always on the star page, the scene unload is awaited before audio
        // stops and the level exits, and then the effect root is shown again.
        BindButton(Button_Continue, async () =>
        {
            if (!_isShowStars)
            {
                if (_displayItemStarsList.Count > 0)
                {
                    _Refresh();
                }
                else
                {
                    await Singlenton<GameSceneHelper>.Instance.UnLoadSceneForRt();
                    Singlenton<AudioManager>.Instance.StopAll();
                    Singlenton<LevelManager>.Instance.ExitLevelDirectly();
                    Gameplay.Effect.EffectManager.instance.rootObj.SetActive(true);
                }
            }
            else
            {
                await Singlenton<GameSceneHelper>.Instance.UnLoadSceneForRt();
                Singlenton<AudioManager>.Instance.StopAll();
                Singlenton<LevelManager>.Instance.ExitLevelDirectly();
                Gameplay.Effect.EffectManager.instance.rootObj.SetActive(true);
            }
        });
    }

    public override async UniTask<bool> OnBack(object data = null)
    {
        return false;
    }

    protected override void OnShow(object data = null)
    {
        _ParseItemList();
        _CreateScrollView();
        
    }

    protected override void OnRefresh(object data = null)
    {

    }

    protected override void OnHide()
    {

    }

    private void _CreateScrollView()
    {
        // The update and count callbacks are set before UpdateData; _Refresh later calls
        // UpdateData again after the star flag flips.
        ScrollView_Reward.SetUpdateFunc(_RefreshItem);
        ScrollView_Reward.SetItemCountFunc(_GetCountFunc);
        ScrollView_Reward.UpdateData();
        ScrollView_Reward.SetButton(_SetButton);
    }
    
    //刷新item内容
    private void _RefreshItem(int index, RectTransform item)
    {
        GameObject game = item.gameObject;
        game.SetActive(true);
        
        var goitem = CommonUtils.GetGameObject(game,"GenericItem");
        var goBackYellow = CommonUtils.GetGameObject(game,"ImageYellow");
        var goBackBlue = CommonUtils.GetGameObject(game,"ImageBlue");
        var goBackYellow2 = CommonUtils.GetGameObject(game,"ImageYellow2");
        var generic = new GenericItem(goitem);
        Item itemInfo;
        // On the first page an index below the first-clear count reads that list, and the rest
        // read the normal list shifted by that count. With 2 first-clear and 3 normal items, index
        // 3 shows normal item 1 on a blue back.
        if (_isShowStars)
        {
            itemInfo = _displayItemStarsList[index];
        }
        else
        {
            if (index < _displayItemFirstList.Count)
            {
                itemInfo = _displayItemFirstList[index];
            }
            else
            {
                itemInfo = _displayItemAlwaysList[index - _displayItemFirstList.Count];
            }
        }

        generic.SetInfo(itemInfo.ID, itemInfo.Count);
        goBackYellow.gameObject.SetActive(!_isShowStars && index < _displayItemFirstList.Count);
        goBackBlue.gameObject.SetActive(!_isShowStars && !(index < _displayItemFirstList.Count));
        goBackYellow2.gameObject.SetActive(_isShowStars);
    }
    
    //获取数量
    private int _GetCountFunc()
    {
        // The count must match the lists _RefreshItem indexes for the current page, or it would
        // read past their ends.
        if (_isShowStars)
        {
            return _displayItemStarsList.Count;
        }
        else
            return _displayItemFirstList.Count + _displayItemAlwaysList.Count;
    }
    
    private void _SetButton(GameObject obj)
    {
    } 
    
    private void _ParseItemList(bool isReadyToShowStars = false)
    {
        // All three lists are cleared first, so the second parse for the star page does not
        // duplicate entries.
        _displayItemFirstList.Clear();
        _displayItemAlwaysList.Clear();
        _displayItemStarsList.Clear();

        // A null list or an empty Lists array returns with nothing to show.
        if(_itemList == null || _itemList.Lists.Length == 0)
            return;
        
        var itemCountList = _itemList.Lists;
        var localItemList = GetItemBySource(ItemSource.LevelPassFirst, itemCountList);
        if (localItemList != null && localItemList.Count > 0) _displayItemFirstList.AddRange(CommonUtils.GetFilterRewardItemList(localItemList));
        localItemList = GetItemBySource(ItemSource.LevelPassNormal, itemCountList);
        if (localItemList != null && localItemList.Count > 0) _displayItemAlwaysList.AddRange(CommonUtils.GetFilterRewardItemList(localItemList));
        localItemList = GetItemBySource(ItemSource.LevelPassStar1, itemCountList);
        // The three star sources are merged by item ID, so an item granted by two stars appears
        // once.
        if (localItemList != null && localItemList.Count > 0) CombineListItem(_displayItemStarsList, CommonUtils.GetFilterRewardItemList(localItemList));
        localItemList = GetItemBySource(ItemSource.LevelPassStar2, itemCountList);
        if (localItemList != null && localItemList.Count > 0) CombineListItem(_displayItemStarsList, CommonUtils.GetFilterRewardItemList(localItemList));
        localItemList = GetItemBySource(ItemSource.LevelPassStar3, itemCountList);
        if (localItemList != null && localItemList.Count > 0) CombineListItem(_displayItemStarsList, CommonUtils.GetFilterRewardItemList(localItemList));

        // _isShowStars is written only when star items exist; with none it keeps its previous
        // value.
        if (_displayItemStarsList.Count > 0)
        {
            if (!isReadyToShowStars)
            {
                _isShowStars = false;
            }
            else
            {
                _isShowStars = true;
            }
        }
    }

    /// <summary>
    /// For each added item, an entry in list with the same ID gets AddCount with the added count;
    /// otherwise the added object itself is appended and takes later merges. Star1 giving item 7 x2
    /// and star3 giving 7 x1 yield one entry for 7 with AddCount(1) applied.
    /// </summary>
    private void CombineListItem(List<Item> list, List<Item> addList)
    {
        for (int i = 0; i < addList.Count; i++)
        {
            var listItem = list.Find(it => addList[i].ID == it.ID);
            if (listItem != null)
            {
                listItem.AddCount(addList[i].Count);
            }
            else
                list.Add(addList[i]);
        }
    }
    
    private List<Item> GetItemBySource(ItemSource sourceType, ItemCounts[] itemList)
    {
        // The enum's integer value indexes the array, so Lists needs a slot for every ItemSource
        // read here. An empty id list returns null, which every caller checks.
        var tmpItemList = itemList[(int)sourceType];
        if (tmpItemList.Ids.Count > 0)
        {
            var tmpList = new ListItem(tmpItemList);
            return tmpList.List;
        }

        return null;
    }
    
    
    


    private void _Refresh()
    {
        _ParseItemList(true);
        ScrollView_Reward.UpdateData();
        
    }
}
