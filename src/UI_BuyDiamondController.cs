/*
 * Diamond purchase window. Open captures the screen, and OnInit binds the widgets, puts the
 * capture on the blur mask and locates the scroll view and its content. OnInit also shows a tip
 * object when actor count 12 equals 1, wires the close button, clears the content's children and
 * registers RefreshItem and GetCountFunc with the scroll view. OnShow asks the scroll view to
 * update. Each entry reads the shop config stored in IapShopItem under index + 1 and fills a fresh
 * IapItem, and clicking that item opens the pay window for its config.
 */
using CriWare;
using Framework;
using cfg.UI;
using Gameplay;
using Gameplay.Net;
using RenterelSDK;
using RenterelSDK.Utils;
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using Action = System.Action;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using cfg.UI;
using cfg.CharacterCfg;
using cfg.WeaponDevelopmentCfg;
using Framework;
using Gameplay;
using Gameplay.Net;
using Gameplay.Savedata;
using Gameplay.UI.Compose.CombineItem;
using RenterelSDK;
using System;
using System.Linq;
using TableConfig;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Visual.WindowEffect;
using cfg.ChargeCfg;
using Framework.SDebug;
using LuaInterface;
using Utils.Bounds.Data;
using DG.Tweening;

public class UI_BuyDiamondController : UIWindow
{
    #region Properties
    private RawImage rawImageGaussianBlurMask;

    #region 充值界面1
    public Button Button_Close;
    #endregion

    #endregion

    public static async UniTask<UIWindow> Open()
    {
        CommonUtils.CaptureScreenshot();
        return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(UINameConst.UI_BuyDiamond);
    }

    #region Fields
    /// <summary>
    /// Only ever switched on here. For any age value other than 1 it keeps the active state it has
    /// in the prefab.
    /// </summary>
    private GameObject UI_ShortTip;
    #endregion

    protected override void OnInit()
    {
        UI_BuyDiamondBinder.GetComponents(this);

        rawImageGaussianBlurMask = GetComponent<RawImage>("GaussianBlurMask");
        rawImageGaussianBlurMask.texture = CommonUtils.GetScreenTexture2D();

        mCurrentScrollViewContentObj = FindObj("Image_BG/RenterelScrollView/Viewport/Content");
        _mCurrentScrollView = GetComponent<RenterelScrollView>("Image_BG/RenterelScrollView");
        UI_ShortTip = FindObj("Image_BG/UI_ShortTip");

        // The count is cast to int before it is compared.
        var nAge = (int)Singlenton<Actor>.Instance.Logic.GetCount(12);

        if(1 == nAge)  //1为未成年限制,2为成年
        {
            DebugUtil.Log($"未成年人限制购买提示");
            UI_ShortTip.SetActive(true);
        }

        BindButton(Button_Close, _OnClickClose);
        CreateScrollView();
    }

    protected override void OnShow(object data = null)
    {
        RefreshAllShopItems();
    }

    #region Phrase
    /// <summary>
    /// Destroys any children already under the content node before the callbacks are registered. A
    /// null content node skips the clearing step.
    /// </summary>
    private void CreateScrollView()
    {
        if (null != mCurrentScrollViewContentObj)
        {
            CommonUtils.DestoryAllChildGameObject(mCurrentScrollViewContentObj);
        }
        SetScrollView();
    }

    /// <summary>
    /// IapShopItem is read with 1-based keys: index 0 reads key 1, index 2 reads key 3. When a key
    /// is missing, the cell is left untouched. A new IapItem wrapper is built on every call.
    /// </summary>
    private void RefreshItem(int index, RectTransform item)
    {
        if (Singlenton<IAPManager>.Instance.IapShopItem.TryGetValue(index + 1, out var cfg))
        {
            var itemCombine = new IapItem(cfg, item.gameObject);
            if (index < 0 || index >= Singlenton<IAPManager>.Instance.IapShopItem.Count)
            {
                itemCombine.IsScaleShow = false;
            }
            else
            {
                itemCombine.SetInfo();
            }
        }
    }

    private void RefreshAllShopItems()
    {
        _mCurrentScrollView.UpdateData(false);
    }

    /// <summary>
    /// Count callback for the scroll view, equal to the number of entries in IapShopItem.
    /// </summary>
    private int GetCountFunc()
    {
        return Singlenton<IAPManager>.Instance.IapShopItem.Count;
    }

    private void SetScrollView()
    {
        _mCurrentScrollView.SetUpdateFunc(RefreshItem);
        _mCurrentScrollView.SetItemCountFunc(GetCountFunc);
    }

    /// <summary>
    /// Wraps one purchase cell. It holds the shop config, so the click handler can open the pay
    /// window for that exact entry.
    /// </summary>
    private class IapItem : UIGameObjectWrapper
    {
        private TMP_Text textName;
        private TMP_Text textPrice;
        private Image imageIcon;
        private Button iapItemBtn;
        private DataCurrencyShopCfg cfg;
        /// <summary>
        /// Price format, so a NowPriceRMB of 6 is shown as "¥ 6".
        /// </summary>
        private const string Currency = "¥ {0}";

        /// <summary>
        /// The base is built with scaling off. IsScaleShow is turned on only when a config is
        /// supplied, and a null config leaves every widget field unset.
        /// </summary>
        public IapItem(DataCurrencyShopCfg cfg, GameObject root) : base(root, false)
        {
            if (cfg == null)
            {
                return;
            }

            this.IsScaleShow = true;
            this.cfg = cfg;

            textName = GetComponent<TMP_Text>("Text_ItemName");
            textPrice = GetComponent<TMP_Text>("Image_CoinBG/Text_ItemPrice");
            imageIcon = GetComponent<Image>("Image_ItemPic");
            iapItemBtn = GetComponent<Button>("");
        }

        /// <summary>
        /// The listeners are cleared first because the same button object is reused by later
        /// wrappers. Without the clear, one click would open several pay windows. The texts are set
        /// at once, and the icon appears when its async load completes.
        /// </summary>
        public async void SetInfo()
        {
            iapItemBtn.onClick.RemoveAllListeners();
            CommonUtils.BindButton(iapItemBtn, OnClick);
            var stringKey = cfg.NameLocal;
            textName.text = StringManager.Instance.GetTextByKey(stringKey);
            textPrice.text = string.Format(Currency, cfg.NowPriceRMB);
            imageIcon.sprite = await LoadAssetAsync<Sprite>(cfg.IconPath);
        }

        /// <summary>
        /// Passes this item's config on to the pay window.
        /// </summary>
        private async void OnClick()
        {
            await UI_PayWindowController.Open(cfg, 0);
        }
    }

    private GameObject mCurrentScrollViewContentObj;
    private RenterelScrollView _mCurrentScrollView;

    #endregion

    /// <summary>
    /// Destroys the window's GameObject rather than only hiding it.
    /// </summary>
    private void _OnClickClose()
    {
        CloseWindow(UIWindowCloseType.DestroyGameObject);
    }

    #region Windows Common Method
    protected override void OnRefresh(object data = null)
    {
    }

    protected override void OnHide()
    {
    }
    #endregion

    #region Event
    #endregion
}
