/*
 * Connects the skin screen view to its model. Init registers global events and binds buttons and
 * drag handlers. InitializeFromRequest then fills the model, configures the view, starts sprite
 * preloads, lays out and scrolls the skin list, and applies the initial poster state. Scroll cells
 * use list index plus one, because scroll index 0 and any index past the list are hidden padding
 * cells. Skin clicks change the model's selection and animate cells and poster, and event
 * listeners redraw only in Wardrobe mode. Dispose unloads the preloaded paths and unregisters the
 * events, balancing Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Cysharp.Threading.Tasks;
using cfg;
using PhxhSDK;
using Framework;
using Gameplay;
using Gameplay.Level;
using Gameplay.Net;
using Gameplay.Character.Utils;
using Gameplay.Item.UI.UtilSharp;

/// <summary>
/// 皮肤更换界面的MVC控制器
/// 负责协调View和Model、处理业务逻辑、响应用户交互
/// </summary>
public class SkinChangeMvcController : IDisposable
{
    private readonly SkinChangeController view;
    private readonly SkinChangeModel model;

    // 拖动相关
    private float scaleFactor;

    public SkinChangeMvcController(SkinChangeController view, SkinChangeModel model)
    {
        this.view = view;
        this.model = model;
    }

    /// <summary>
    /// 初始化MVC控制器
    /// </summary>
    public void Init()
    {
        // These registrations are global, so Dispose must run UnregisterEvent to remove the
        // listeners again.
        RegisterEvent();

        // 绑定View事件
        view.BindButton(view.Button_ShowAllPic, OnShowPicButton);
        view.BindButton(view.Button_back, OnReturnButton);
        view.BindButton(view.Button_Home, OnHomeButton);
        view.BindButton(view.Button_Wear, OnChangeSkinClick);
        view.BindButton(view.Button_Wear2, OnChangeSkinClick);
        view.BindButton(view.Button_Notunlocked, OnClick_Button_Notunlocked);
        view.BindButton(view.Button_Buy, OnClick_Button_Buy);
        view.BindButton(view.Button_CannotBuy, OnClick_Button_CannotBuy);

        // 绑定拖动事件
        view.PinchZoom.OnDragStarted += OnDragBegin;
        view.PinchZoom.OnDraging += OnDrag;
        view.PinchZoom.OnDragCompleted += OnDragEnd;
    }

    /// <summary>
    /// 根据请求初始化数据
    /// </summary>
    public void InitializeFromRequest(SkinChangeRequest request, E_UIOriginator uiOriginator)
    {
        // 初始化Model
        model.Init(request, uiOriginator);

        // This runs after model.Init, so the mode and skin list are already set when the view is
        // configured.
        view.SetupUIForMode();

        // 预加载所有图片
        PreLoadSpritesAsync();

        // 初始化View
        OnViewReady();
        
        // 设置初始状态
        ApplyInitialState();
    }

    /// <summary>
    /// 预加载所有图片
    /// </summary>
    private void PreLoadSpritesAsync()
    {
        // A null list means nothing is preloaded. Dispose makes the same check before unloading.
        if (model.characterSkinList == null) return;

        foreach (var skinCfg in model.characterSkinList)
        {
            // 预加载海报
            string poster = CommonUtils.GetCharacterPicPath(
                model.characterID,
                CommonUtils.ECharacterPicPathType.Poster,
                skinCfg.SkinID);
            // Forget discards the task, so loading goes on after this method returns.
            // RefreshSkinItem later reads the favorable path through GetPreLoadResult.
            AssetManager.Instance.PostPreload<Sprite>(poster).Forget();

            // 预加载头像
            string favorable = CommonUtils.GetCharacterPicPath(
                model.characterID,
                CommonUtils.ECharacterPicPathType.Favorable,
                skinCfg.SkinID);
            AssetManager.Instance.PostPreload<Sprite>(favorable).Forget();
        }
    }

    /// <summary>
    /// 设置初始状态
    /// </summary>
    private void ApplyInitialState()
    {
        if (view.PinchZoom != null)
        {
            // Drag handling also returns early while isShowPosterPic is false, so panning only
            // happens in poster view.
            view.PinchZoom.enabled = false;
        }

        view.isShowPosterPic = false;
        view.SetSkinInfoAndButton();
        view.SetPosterSkinPic();
    }

    #region 事件处理

    /// <summary>
    /// 注册事件
    /// </summary>
    private void RegisterEvent()
    {
        // Both listeners are removed in UnregisterEvent, which is called by Dispose.
        EventManager.Instance.Register(EventManager.EventName.CharacterInfoRefresh, CharacterInfoRefreshListener);
        EventManager.Instance.Register<uint>(EventManager.EventName.ItemUse, OnItemUse);
    }

    /// <summary>
    /// 反注册事件
    /// </summary>
    private void UnregisterEvent()
    {
        EventManager.Instance.Unregister(EventManager.EventName.CharacterInfoRefresh, CharacterInfoRefreshListener);
        EventManager.Instance.Unregister<uint>(EventManager.EventName.ItemUse, OnItemUse);
    }

    /// <summary>
    /// 角色信息刷新监听
    /// </summary>
    private void CharacterInfoRefreshListener()
    {
        // The model refresh and the redraw act only in Wardrobe mode, but OnCharacterInfo is sent
        // with the character ID in every mode.
        model.RefreshCharacterInfo();

        if (model.currentMode == SkinDisplayMode.Wardrobe)
        {
            view.SetSkinInfoAndButton();
            view.skinScrollView.UpdateData();
        }
        EventManager.Instance.Send<int>(EventManager.EventName.OnCharacterInfo, model.characterID);
    }

    /// <summary>
    /// 道具使用监听
    /// </summary>
    private void OnItemUse(uint id)
    {
        // The item ID is not checked, so any item use redraws the info, buttons and list in
        // Wardrobe mode.
        if (model.currentMode == SkinDisplayMode.Wardrobe)
        {
            view.SetSkinInfoAndButton();
            view.skinScrollView.UpdateData();
        }
    }

    #endregion

    #region UI事件处理

    /// <summary>
    /// 点击显示海报按钮
    /// </summary>
    private void OnShowPicButton()
    {
        view.ShowAllPic(true);
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    private void OnReturnButton()
    {
        // Back first leaves poster view and restores the info and buttons. Only a second press
        // closes the window.
        if (view.isShowPosterPic)
        {
            view.ShowAllPic(false);
            view.SetSkinInfoAndButton();
        }
        else
        {
            view.CloseWindow();
        }
    }

    /// <summary>
    /// 点击返回主界面按钮
    /// </summary>
    private void OnHomeButton()
    {
        // When opened from FiringRangeLevel, home exits the level if one is active, otherwise it
        // goes to camp. Any other origin goes to the main screen.
        if(E_UIOriginator.FiringRangeLevel == model.Originator)
        {
            if (LevelManager.Instance.IsInLevel)
                LevelManager.Instance.TryExitLevel();
            else
                CommonUtils.HomeToCamp();
        }
        else
        {
            CharacterDataHelper.HomeToMain();
        }
    }

    /// <summary>
    /// 更换皮肤按钮点击
    /// </summary>
    private void OnChangeSkinClick()
    {
        // Wearing needs the selected skin to be configured as a skin item; otherwise only an error
        // is logged. The model is not changed here: curUsingSkinId moves only when
        // RefreshCharacterInfo re-reads the character data.
        if (CategoryManager.Instance.TryGetSkinItemInfo(
            model.characterID,
            model.curSelectSkinId,
            out var skinItemCfg))
        {
            if (model.curUsingSkinId == model.curSelectSkinId)
            {
                UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Skin_Repeat_Tip"), EShowTipType.Error, 0);
            }
            else
            {
                // One unit of the skin's item is used, and the main scene display is refreshed
                // right after the request is made.
                NetHelper.UseItem((uint)skinItemCfg.ID, 1, 0, needLoading: true);

                ShowManager.Instance.RefreshShow(cfg.ShowCfg.E_ShowSceneType.MainScene);
            }
        }
        else
        {
            DebugUtil.LogError("这个皮肤在Item配置表内并未配置为皮肤物品，请检查！" +
                "\n角色ID：" + model.characterID + " 皮肤ID：" + model.curSelectSkinId);
        }
    }

    /// <summary>
    /// 获取未解锁皮肤按钮点击
    /// </summary>
    private void OnClick_Button_Notunlocked()
    {
        CharacterCfg.DataCharacterSkin skinCfg = view.CurrentSkinCfg;
        UITipsManager.ShowTips(CommonUtils.GetSkinAcquireCondition(skinCfg), EShowTipType.Correct, 0);
    }

    /// <summary>
    /// 购买按钮点击
    /// </summary>
    private void OnClick_Button_Buy()
    {
        // The fixed cost of 1 appears in the confirm text and is also the amount passed to
        // ConvertResources.
        uint cost = 1;
        CharacterCfg.DataCharacterSkin skinCfg = view.CurrentSkinCfg;
        // The attribute row supplies the RoleID used to look up the character name shown in the
        // message.
        CharacterCfg.DataCharacterAttri characterAttri = TableManager.Instance.Tables.CharacterAttri.Get(model.characterID);

        string title = CommonUtils.GetLocalizeText("ui_common_hint");
        string content = string.Format(CommonUtils.GetLocalizeText("Skin_Give_Confirm"),
            CommonUtils.GetItemEmojiRichText(skinCfg.ItemID),
            cost,
            CommonUtils.GetCharacterName(characterAttri.RoleID),
            CommonUtils.GetSkinName(skinCfg));
        string btn1 = CommonUtils.GetLocalizeText("Yes");
        string btn2 = CommonUtils.GetLocalizeText("Not");

        // The resource conversion runs only from the confirm callback. Declining sends nothing.
        UITipsManager.ShowConfirmTwo(title, content, btn1, btn2, () =>
        {
            NetHelper.ConvertResources((uint)skinCfg.ItemID, cost, (uint)skinCfg.ID);
        });
    }

    /// <summary>
    /// 无法购买按钮点击
    /// </summary>
    private void OnClick_Button_CannotBuy()
    {
        UITipsManager.ShowTips(CommonUtils.GetLocalizeText("ui_item_insufficient_quantity"), EShowTipType.Error, 0);
    }

    #endregion

    #region 拖动处理

    private void OnDragBegin(PointerEventData data)
    {
        if (!view.isShowPosterPic) return;

        // Converts screen pixels to canvas units. For example, a canvas 1080 units wide on a
        // 2160-pixel screen gives 0.5, so a 100-pixel drag moves the poster 50 units.
        scaleFactor = PhxhSDK.SingletonMono<UIRoot>.Instance.UINormalCanvas
            .GetComponent<RectTransform>()
            .sizeDelta.x / Screen.width;
    }

    private void OnDrag(PointerEventData data)
    {
        if (!view.isShowPosterPic) return;

        // Each drag event adds its own pixel delta, scaled by the factor captured at drag start.
        view.PinchZoom.GetComponent<RectTransform>().anchoredPosition
            += data.delta * scaleFactor;
    }

    private void OnDragEnd(PointerEventData data)
    {
        // Ending a drag does nothing beyond the poster-view check.
        if (!view.isShowPosterPic) return;
    }

    #endregion

    #region 数据刷新

    /// <summary>
    /// View准备就绪，刷新初始数据
    /// </summary>
    private void OnViewReady()
    {
        // Cell sizes and positions are set before UpdateData so the list redraws with the current
        // selection's layout.
        _SetSkinPosYListData();
        view.skinScrollView.UpdateData();

        // In Wardrobe mode, a selected ID missing from the list makes FindIndex return -1, so the
        // scroll goes to padding index 0.
        if (model.currentMode == SkinDisplayMode.Wardrobe)
        {
            // The selected skin's scroll index: its place in the list plus the leading padding cell.
            view.skinScrollView.ScrollTo(SkinIndex(model.curSelectSkinId) + 1);
        }
        else
        {
            if (model.characterSkinList.Count > 0)
            {
                // A preview list holds at most one skin, so that skin sits at scroll index 1.
                view.skinScrollView.ScrollTo(1);
            }
        }

        view.ModelNodeInit();
    }

    #endregion

    #region 皮肤选择处理

    /// <summary>
    /// 皮肤项点击处理
    /// </summary>
    public void _OnClickSkinItem(int to)
    {
        // Clicking the already selected skin does nothing, so no animation or fade restarts.
        if (model.curSelectSkinId == to) return;

        // The previous ID is kept so its cell can shrink while the new one grows.
        int nFrom = model.curSelectSkinId;
        model.curSelectSkinId = to;

        // Cells are indexed as the skin list, so each skin ID is looked up in it.
        view.skinScrollView.DoTwoItemScale(
            SkinIndex(to),
            SkinIndex(nFrom),
            view.skinScrollView.ItemFullRectTrans.rect.size,
            view.skinScrollView.ItemRectTrans.rect.size,
            0.1f,
            () => _SetSkinPosYListData(false),
            () =>
            {
                // The list index plus one gives the scroll index. After the scroll, the info and
                // buttons are redrawn for the new selection.
                view.skinScrollView.AnimScrollTo(SkinIndex(to) + 1);
                view.SetSkinInfoAndButton();
            });

        // 切换海报图片
        view.fader.DoFade(view.Image_Poster, 0, 0.12f, () =>
        {
            // The poster fades to 0 over 0.12 s, its sprite is swapped at full transparency, then
            // it fades back to 1.
            view.SetPosterSkinPic();
            view.fader.DoFade(view.Image_Poster, 1, 0.12f);
        });
    }

    #endregion

    /// <summary>
    /// Returns -1 when no skin in the list has this ID.
    /// </summary>
    private int SkinIndex(int skinId) => model.characterSkinList.FindIndex(s => s.SkinID == skinId);

    #region ScrollView数据方法

    /// <summary>
    /// 刷新滚动组件项
    /// </summary>
    public void RefreshSkinItem(int index, RectTransform item)
    {
        // With 3 skins, scroll indices 1 to 3 show list entries 0 to 2, while index 0 and index 4
        // or above are padding. Padding is hidden by setting alpha to 0, and a CanvasGroup is
        // added if the cell lacks one.
        if (model.characterSkinList == null || index <= 0 || index >= model.characterSkinList.Count + 1)
        {
            if (item.GetComponent<CanvasGroup>() == null)
            {
                item.gameObject.AddComponent<CanvasGroup>();
            }
            item.GetComponent<CanvasGroup>().alpha = 0;
            return;
        }

        // This shifts past the leading padding cell.
        int listIndex = index - 1;
        CharacterCfg.DataCharacterSkin skinCfg = model.characterSkinList[listIndex];
        int nSkinID = skinCfg.SkinID;

        // A cell that was used as padding keeps its CanvasGroup at alpha 0, so it is reset to 1
        // here.
        if (item.GetComponent<CanvasGroup>() != null)
        {
            item.GetComponent<CanvasGroup>().alpha = 1;
        }

        var go = item.gameObject;
        go.SetActive(true);

        string headIcon = CommonUtils.GetCharacterPicPath(
            model.characterID,
            CommonUtils.ECharacterPicPathType.Favorable,
            nSkinID);

        UnityEngine.UI.Image ImageSkin = go.GetComponent<Image>("ButtonChange/ImageSkin");
        GameObject ImageChooseRect = go.GetGameObject("ButtonChange/ImageChooseRect");
        GameObject ImageCover = go.GetGameObject("ButtonChange/ImageCover");
        Button ButtonChange = go.GetComponent<Button>("ButtonChange");
        Button ButtonNotSelect = go.GetComponent<Button>("ButtonNotSelect");
        Image Image = go.GetComponent<Image>("ButtonChange/Image");
        TextMeshProUGUI Text = go.GetComponent<TextMeshProUGUI>("ButtonChange/ImageCover/TextChangeSkin");
        TextMeshProUGUI Text_state = go.GetComponent<TextMeshProUGUI>("ButtonChange/ImageCover/Text_state");
        UnityEngine.UI.Image Mask_notobtained = go.GetComponent<Image>("ButtonChange/mask_notobtained");
        TextMeshProUGUI Txet = go.GetComponent<TextMeshProUGUI>("ButtonChange/state/favorability");
        GameObject GiftPack = go.GetGameObject("ButtonChange/state/GiftPack");
        GameObject Selected = go.transform.Find("ButtonChange/state/selected").gameObject;

        // The sprite is the preload result for the path requested in PreLoadSpritesAsync.
        ImageSkin.sprite = AssetManager.Instance.GetPreLoadResult<Sprite>(headIcon);
        ButtonChange.gameObject.SetActive(true);
        ButtonNotSelect.gameObject.SetActive(false);

        // The frame, cover and highlight image show only on the selected skin's cell.
        ImageChooseRect.SetActive(model.curSelectSkinId == nSkinID);
        ImageCover.SetActive(model.curSelectSkinId == nSkinID);
        Image.gameObject.SetActive(model.curSelectSkinId == nSkinID);

        // Binding runs on every refresh, passing this cell's skin ID to the click handler.
        view.BindButton(ButtonChange, (skin) => _OnClickSkinItem(skin), nSkinID);
        // The size is read by scroll index, while _SetSkinPosYListData fills cells by list index.
        ButtonChange.GetComponent<RectTransform>().sizeDelta = view.skinScrollView.GetItemSizeFromList(index);

        // 皮肤信息显示
        if (CategoryManager.Instance.TryGetSkinItemInfo(
            model.characterID,
            nSkinID,
            out var skinItemCfg))
        {
            Text.text = CommonUtils.GetSkinName(skinCfg);

            bool hasSkin = CategoryManager.Instance.HasCharacterSkin(model.characterID, nSkinID);
            // The not-owned state text appears only in Wardrobe mode, while the not-obtained mask
            // shows for an unowned skin in any mode.
            Text_state.gameObject.IsScaleShow(
                model.currentMode == SkinDisplayMode.Wardrobe && !hasSkin);

            Mask_notobtained.gameObject.IsScaleShow(!hasSkin);

            // This marks the skin currently worn, in Wardrobe mode only.
            Selected.SetActive(model.currentMode == SkinDisplayMode.Wardrobe && model.curUsingSkinId == nSkinID);

            // For an unowned skin, the unlock type picks the hint: favorability text or the gift
            // pack marker.
            Txet.gameObject.IsScaleShow(
                !hasSkin && skinCfg.UnlockType == ActorCfg.SkinUnlockType.SkinUnlockTypeFavorability);

            GiftPack.SetActive(
                !hasSkin && skinCfg.UnlockType == ActorCfg.SkinUnlockType.SkinUnlockTypeGiftPack);
        }
    }

    /// <summary>
    /// 设置皮肤位置Y轴列表数据
    /// </summary>
    private void _SetSkinPosYListData(bool setSize = true)
    {
        // With an empty or null list there are no cells to lay out.
        if (model.characterSkinList == null || model.characterSkinList.Count == 0) return;

        // The click animation passes false, keeping the sizes it set and recomputing only
        // positions.
        if (setSize)
        {
            for (int i = 0; i < model.characterSkinList.Count; i++)
            {
                int nSkinID = model.characterSkinList[i].SkinID;
                // Each cell's size depends on whether its skin is the selected one.
                Vector2 size = view.skinScrollView.SkinItemSize(nSkinID, model.curSelectSkinId);
                view.skinScrollView._itemCells[i].size = size;
            }
        }

        // Layout starts below a padding cell sized by SkinItemSize(0, selected), and each cell
        // gets its centre position. With padding 100 and heights 200 and 300, the centres are -200
        // and -450.
        float fPosY = -view.skinScrollView.SkinItemSize(0, model.curSelectSkinId).y;
        for (int i = 0; i < model.characterSkinList.Count; i++)
        {
            Vector2 size = view.skinScrollView._itemCells[i].size;
            fPosY -= size.y / 2f;
            view.skinScrollView._itemCells[i].localPosY = fPosY;
            fPosY -= size.y / 2f;
        }
    }

    #endregion

    public void Dispose()
    {
        // This unloads the same poster and favorable paths that PreLoadSpritesAsync requested for
        // each listed skin.
        if (model.characterSkinList != null)
        {
            foreach (var skinCfg in model.characterSkinList)
            {
                string poster = CommonUtils.GetCharacterPicPath(
                    model.characterID,
                    CommonUtils.ECharacterPicPathType.Poster,
                    skinCfg.SkinID);
                AssetManager.Instance.Unload(poster);

                string favorable = CommonUtils.GetCharacterPicPath(
                    model.characterID,
                    CommonUtils.ECharacterPicPathType.Favorable,
                    skinCfg.SkinID);
                AssetManager.Instance.Unload(favorable);
            }
        }

        // This removes the listeners added in Init, so no events reach this controller after it is
        // disposed.
        UnregisterEvent();
    }
}
