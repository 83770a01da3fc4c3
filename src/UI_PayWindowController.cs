/*
 * A payment confirmation window for one shop entry. The static Open method packs the config and
 * ids into OpenData, sends a "payment_page_show" analytics event and creates the window. On show,
 * the window copies those values into fields, fills in the goods name and price, and sends a
 * "click_to_purchase" event. A group of channel toggles is kept in step with IAPManager's current
 * pay channel, and only one of them stays selected. The pay button hands the stored ids to
 * IAPManager and closes the window.
 */
using cfg;
using cfg.ChargeCfg;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using PhxhSDK;
using RenterelSDK;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Gameplay.Net;

public class UI_PayWindowController : UIWindow
{
    public Button Button_Back;                                     //返回
    public TMP_Text Text_Title;                                     //标题
    public Image Image_PriceIcon;                                  //价格图标
    public TMP_Text Text_Price;                                     //价格
    public TMP_Text Text_GoodsName;                                //商品名称
    public Image Image_ShortLine;                                  //短分割线
    public Image Image_Icon_Alipay;                                //图标支付宝
    public TMP_Text Text_Name_Alipay;                               //名称支付宝
    public Image Image_Suggest_Alipay;                             //推荐支付宝
    public TMP_Text Text_Suggest_Alipay;                            //推荐支付宝文本
    public Toggle Toggle_Select_Alipay;                          //选择支付宝
    public Image Image_Icon_Wechat;                                //图标微信
    public TMP_Text Text_Name_Wechat;                               //名称微信
    public Image Image_Suggest_Wechat;                             //推荐微信
    public TMP_Text Text_Suggest_Wechat;                            //推荐微信文本
    public Toggle Toggle_Select_Wechat;                          //选择微信
    public Image Image_Icon_Huabei;                                //图标花呗
    public TMP_Text Text_Name_Huabei;                               //名称花呗
    public Image Image_Suggest_Huabei;                             //推荐花呗
    public TMP_Text Text_Suggest_Huabei;                            //推荐花呗文本
    public Toggle Toggle_Select_Huabei;                          //选择花呗
    public Image Image_LongLine1;                                  //长分割线
    public Button Button_Pay;                                //确认按钮
    public Image Image_TopBlackBar;                                //顶部加深
    public Image Image_BottomBlackBar;                             //底部加深
    public Toggle Toggle_Select_Debugger;                          //选择调试


    private GameObject debuggerObj;                            //调试支付UI

    private RawImage rawImageGaussianBlurMask;              //高斯模糊
    private DataCurrencyShopCfg currencyShopCfg;  //商店配置表

    private int curItemID;                                  //配置表表ID
    private int shopID;                                     //商品表ID
    private int goodsID;                                    //物品ID
    private int index;                                      //天仙阁界面的每天只有两个槽设定的下标，其他界面都为0
    private bool isRefundPunish;                            //是否显示退款条例文本

    /// <summary>
    /// The toggles that form the pay channel group (Alipay, WeChat, debug); selecting one sets
    /// IAPManager's current channel and clears the others.
    /// </summary>
    private List<PayChannel> toggles;

    /// <summary>
    /// cfg must be non-null because its Name, Id and ProductTypes are read before the window is
    /// created.
    /// </summary>
    public static async UniTask<UIWindow> Open(DataCurrencyShopCfg cfg, int shopID, int itemID = 0, int goodsID = 0, int index = 0, bool isRefundPunish = false)
    {
        OpenData openData = new OpenData { Cfg = cfg ,ItemID = itemID, ShopID = shopID, GoodsID = goodsID, Index = index, IsRefundPunish = isRefundPunish };
        var productInfo = new ShopManager.product_info
        {
            product_id = goodsID,
            product_name = cfg.Name,
            product_purchase_id = cfg.Id,
            product_type = cfg.ProductTypes.ToString()
        };
        var productInfos = new List<ShopManager.product_info> { productInfo };
        // The event is sent before the window exists, so it fires even if window creation later
        // fails.
        Singlenton<BIManager>.Instance.TrackEvent("payment_page_show", "product_client_info", ShopManager.product_info.ToDictList(productInfos));

        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Pay, openData);
    }

    protected override void OnInit()
    {
        UI_PayWindowBinder.GetComponents(this);
        debuggerObj = FindObj($"Image_Bg/UI_debugger");

        BindButton(Button_Back, Back);
        BindButton(Button_Pay, OnSurePay);

        toggles = new List<PayChannel> {
            new PayChannel(Toggle_Select_Alipay, IAPManager.PayChannel.Alipay),
            new PayChannel(Toggle_Select_Wechat, IAPManager.PayChannel.WeChat),
            new PayChannel(Toggle_Select_Debugger, IAPManager.PayChannel.Debugger)
        };

        foreach (var toggle in toggles)
        {
            // Each foreach iteration has its own loop variable, so every listener calls back with
            // its own channel entry.
            toggle.SetInfo(() => OnToggleValueChanged(toggle));
        }
    }

    private void OnToggleValueChanged(PayChannel selectedChannel)
    {
        Singlenton<AudioManager>.Instance.PlayAudio(
            "SE_ui_common_click",
            EAudioType.UIAudio,
            null,
            null,
            false,
            29,
            false
        );

        // Only a toggle turning on does anything here; a toggle turning off is handled by the
        // listener in SetInfo.
        if (selectedChannel.toggle.isOn)
        {
            // The current channel is updated before the other toggles are cleared. That order
            // matters: when each cleared toggle's listener sees isOn false, its channel is no
            // longer current, so it does not switch itself back on.
            Singlenton<IAPManager>.Instance.SetCurrentPayChannel(selectedChannel.payChannel);
            foreach (var channel in toggles)
            {
                if (channel != selectedChannel)
                {
                    channel.toggle.isOn = false;
                }
            }
        }
    }

    private void OnSurePay()
    {
        // Uses the ids stored in OnShow; the window closes as soon as this call returns, without
        // waiting for the purchase result.
        Singlenton<IAPManager>.Instance.CheckAndBuyGoods(currencyShopCfg.Id, curItemID, shopID, goodsID, index, isRefundPunish);
        CloseWindow();
    }

    private void Back()
    {
        CloseWindow();
    }

  

    protected override void OnShow(object data)
    {
        // Data that is not OpenData leaves the fields unchanged and skips the refresh and the
        // tracking.
        if (data is OpenData openData)
        {
            DebugUtil.Log($"购买物品： {openData.Cfg.Id},具体物品：{openData.ItemID}");
            currencyShopCfg = openData.Cfg;
            curItemID = openData.ItemID;
            shopID = openData.ShopID;
            goodsID = openData.GoodsID;
            index = openData.Index;
            isRefundPunish = openData.IsRefundPunish;

            RefreshGoods();
            TrackPayShowReport();
        }
    }

    #region 打点
    private void TrackPayShowReport()
    {
        // Without a config there is nothing to report, so no event is sent.
        if (currencyShopCfg == null) return;

        var paramsVal_product = new Dictionary<string, object>{
            {"product_id",goodsID},
            {"product_name",currencyShopCfg.Name},
            {"product_purchase_id",currencyShopCfg.Id},
            {"product_type","付费购买"}
        };
        var paramsList = new List<Dictionary<string, object>>{paramsVal_product};
        Singlenton<BIManager>.Instance.TrackEvent("click_to_purchase", "product_client_info", paramsList);
    }
    #endregion

    private void RefreshGoods()
    {
        Text_GoodsName.text = CommonUtils.GetLocalizeText(currencyShopCfg.NameLocal);
        // NowPriceRMB is shown as its plain ToString form.
        Text_Price.text = currencyShopCfg.NowPriceRMB.ToString();
    }



    /// <summary>
    /// Carries Open's arguments through UIManager to OnShow.
    /// </summary>
    private class OpenData
    {
        public DataCurrencyShopCfg Cfg;
        public int ItemID;
        public int ShopID;
        public int GoodsID;
        public int Index;
        public bool IsRefundPunish;
    }

    private class PayChannel
    {
        public Toggle toggle;
        public IAPManager.PayChannel payChannel;

        public PayChannel(Toggle toggle, IAPManager.PayChannel payChannel)
        {
            this.toggle = toggle;
            this.payChannel = payChannel;
        }

        public void SetInfo(Action callback)
        {
            // Initial check state mirrors IAPManager's current channel, so reopening the window
            // shows the last chosen channel.
            toggle.isOn = (payChannel == Singlenton<IAPManager>.Instance.CurrentPayChannel);
            // Clearing the listeners first means that calling SetInfo again replaces the handler
            // instead of stacking a second one.
            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener((isOn) =>
            {
                // Stops the active channel being unchecked directly. If the current channel is
                // WeChat and its toggle is tapped off, it is set back on, so exactly one channel
                // stays selected.
                if (!isOn && Singlenton<IAPManager>.Instance.CurrentPayChannel == payChannel)
                {
                    toggle.isOn = true;
                }
                else if (isOn)
                {
                    callback?.Invoke();
                }
            });
        }
    }
}
