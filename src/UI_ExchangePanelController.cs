/*
 * Shows a gacha's patio exchange list: the player's patio coin balance against the exchange price,
 * and a recycled scroll list of the characters in the gacha's PatioItemList. OnShow validates the
 * DataGacha, loads the coin config and icon, and sizes the list. The RecycleView calls RefreshItem
 * for each visible cell, and each cell object gets one reusable ExChangeItem wrapper. A cell's
 * exchange button passes its row index to OnExchange, which checks the balance before sending the
 * request. Item-count events for the patio coin refresh the balance text until OnRelease
 * unregisters them.
 */
using System;
using System.Collections.Generic;
using cfg.ActorCfg;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using RenterelSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_ExchangePanelController : UIWindow
{   
    #region 控件
    private Button buttonClose;
    private RawImage rawImageGaussianBlurMask;
    private Image imagePatioIcon;
    private TMP_Text textPatioCount;
    private RecycleView recycleView;

    /// <summary>
    /// 滚动视图列表数据
    /// </summary>
    private readonly Dictionary<int, ExChangeItem> dicExChangeItem = new Dictionary<int, ExChangeItem>();

    #endregion

    #region 数据
    private DataGacha gachaData;
    private DataItem patioData;
    #endregion

    public static async UniTask<UIWindow> Open(DataGacha dataGacha)
    {
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_ExchangePanel, dataGacha);
    }

    /// <summary>
    /// Looks the gacha up by ID; a missing row passes null to OnShow, which logs and leaves the
    /// window empty.
    /// </summary>
    public static async UniTask<UIWindow> Open(int gachaId)
    {
        var gachaData = Singlenton<TableManager>.Instance.Tables.Gacha.Get(gachaId);
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_ExchangePanel, gachaData);
    }

    protected override void OnInit()
    {
        rawImageGaussianBlurMask = GetComponent<RawImage>("GaussianBlurMask");
        buttonClose = GetComponent<Button>("Image_Bg/Button_Close");
        imagePatioIcon = GetComponent<Image>("Image_Bg/Image_YellowIcon");
        textPatioCount = GetComponent<TMP_Text>("Image_Bg/DebrailsInfo/TextDebrails");
        recycleView = GetComponent<RecycleView>("Image_Bg/ScrollView");
        // Registers RefreshItem as the callback the view uses to fill each cell with its row
        // index.
        recycleView.Init(RefreshItem);
        
        BindButton(buttonClose, OnClose, true);
        Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Register<uint>(Framework.EventManager.EventName. ItemCountChanged, OnItemChange);
    }

    protected override async void OnShow(object data)
    {
        if (!(data is DataGacha dataGacha))
        {
            DebugUtil.LogError("Gacha表数据空");
            return;
        }

        gachaData = dataGacha;

        patioData = Singlenton<TableManager>.Instance.Tables.Item.Get(gachaData.PatioCoin);
        if (patioData == null)
        {
            DebugUtil.LogError($"获取天井币道具配置失败,id：{gachaData.PatioCoin}");
            return;
        }

        // Balance text reads owned/price, e.g. 3/10.
        textPatioCount.text = $"{Singlenton<Gameplay.Net.Actor>.Instance.Item.GetItemCount(gachaData.PatioCoin)}/{gachaData.PatioPrice}";
        imagePatioIcon.sprite = await LoadAssetAsync<Sprite>(patioData.IconPath);
        // One row for each entry in PatioItemList.
        recycleView.ShowList(gachaData.PatioItemList.Length);
    }

    private void OnClose()
    {
        CloseWindow();
    }

    protected override void OnRelease()
    {
        Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Unregister<uint>(Framework.EventManager.EventName. ItemCountChanged, OnItemChange);
    }

    private void RefreshItem(GameObject cell, int index)
    {
        // Cells are recycled, so wrappers are cached by the cell's instance ID and created only
        // the first time a cell object is seen; after that the same wrapper is rebound to
        // whichever index the cell now shows.
        if (!dicExChangeItem.TryGetValue(cell.GetInstanceID(), out var item))
        {
            item = new ExChangeItem(cell, OnExchange);
            dicExChangeItem.Add(cell.GetInstanceID(), item);
        }
        item.SetInfo(gachaData.PatioItemList[index], index);
    }

    private void OnExchange(int index)
    {
        // Checks the balance before any request: when owned is below price, an error tip names the
        // coin and nothing is sent. If the coin config is missing, no tip is shown either.
        if (Singlenton<Gameplay.Net.Actor>.Instance.Item.GetItemCount(gachaData.PatioCoin) < gachaData.PatioPrice)
        {
            var itemCfg = Singlenton<TableManager>.Instance.Tables.Item.Get(gachaData.PatioCoin);
            if (itemCfg != null)
                UITipsManager.ShowTips(string.Format(CommonUtils.GetLocalizeText("Gacha_ItemNotEnough2"), CommonUtils.GetLocalizeText(itemCfg.NameLocal)), EShowTipType.Error);
            return;
        }

        // Sends the gacha ID and the row index in PatioItemList, not the character ID; the balance
        // text updates later through OnItemChange.
        Gameplay.Net.NetHelper.PatioExchange((uint)gachaData.Id, (uint)index);
    }

    private void OnItemChange(uint itemId)
    {
        // Ignores changes to any item other than this gacha's patio coin.
        if (gachaData.PatioCoin != itemId)
            return;
        textPatioCount.text = $"{Singlenton<Gameplay.Net.Actor>.Instance.Item.GetItemCount(gachaData.PatioCoin)}/{gachaData.PatioPrice}";
    }
    
    private class ExChangeItem : UIGameObjectWrapper
    {
        private Image imageHead;
        private Image imageProfession;
        private TMP_Text textName;
        private Button btnExchange;
        private Image[] imageStars;
        /// <summary>
        /// 兑换按钮点击事件
        /// </summary>
        private readonly Action<int> exchangeAction;
        
        /// <summary>
        /// Row index currently bound; the async SetInfo compares it after each load to drop results
        /// for a row the cell no longer shows.
        /// </summary>
        private int index = 0;
        public ExChangeItem(GameObject root, Action<int> exchange) : base(root)
        {
            exchangeAction = exchange;
            imageHead = GetComponent<Image>("Hiding/Image_HeadIcon");
            imageProfession = GetComponent<Image>("Hiding/Image_Job/Image_ProfessionIcon");
            textName = GetComponent<TMP_Text>("Text_CharacterName");
            btnExchange = GetComponent<Button>("Button_Exchange");
            var starNode = FindObj("Stars").transform;
            imageStars = new Image[starNode.childCount];
            for (int i = 0; i < starNode.childCount; i++)
            {
                imageStars[i] = starNode.GetChild(i).GetComponent<Image>();
            }
            CommonUtils.BindButton(btnExchange, OnClick, true);
        }

        /// <summary>
        /// Sets stars and name right away, then loads the head and job sprites one after the other,
        /// returning without assigning if the cell was rebound to another index in between. An
        /// unknown character ID returns after updating the index and keeps the previous visuals.
        /// </summary>
        public async void SetInfo(int characterId, int index)
        {
            this.index = index;
            var characterAttri = Singlenton<TableManager>.Instance.Tables.CharacterAttri.Get(characterId);
            if (characterAttri == null)
                return;
            // 设置星级
            for (int i = 0; i < imageStars.Length; i++)
            {
                imageStars[i].gameObject.IsScaleShow(i < (int)characterAttri.StartStar);
            }
            string jobPath = JobHelper.GetJobSpritePath(characterAttri.Job);
            string headPath = CommonUtils.GetDefaultHeadPathByUid((uint)characterId);
            textName.text = CommonUtils.GetCharacterName(characterAttri.RoleID);
            var headSprite = await LoadAssetAsync<Sprite>(headPath);
            if (this.index != index)
                return;
            imageHead.sprite = headSprite;
            var jobSprite = await LoadAssetAsync<Sprite>(jobPath);
            if (this.index != index)
                return;
            imageProfession.sprite = jobSprite;
            
            IsScaleShow = true;
        }

        private void OnClick()
        {
            // Reports the bound row index to the panel.
            exchangeAction?.Invoke(index);
        }
    }
}
