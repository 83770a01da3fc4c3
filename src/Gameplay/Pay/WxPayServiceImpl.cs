/*
 * Implements the payment service for WeChat Pay on Android. Initialize builds a native helper
 * object through the Unity Java bridge. BuyGoods marks a purchase as in progress, posts the order
 * to the game server and hands the returned prepay fields to the native helper. The outcome
 * arrives later through OnPaymentCallback, or OnApplicationPause notices that the player resumed
 * without one. starPay and isCallBack are shared across these paths: the failure paths, the
 * callback and the resume check each clear starPay and end the Pay wait event opened in BuyGoods.
 * utils is only set by InitWxPay, so native calls need Initialize to have run first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Cysharp.Threading.Tasks;
using Gameplay.Net;
using GameWrapper.Pay;
using LC.Newtonsoft.Json;
using NORSANIX;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Pay
{
    public class WxPayServiceImpl : IPaymentService
    {
        #region Config

        private const string AppID = "YOUR_WECHAT_APP_ID";
        private const string PayMethodName = "WxPayByApp";
        private const string InitMethodName = "WechatInit";
        private const string WxAndroidClassName = "com.phxh.official.nld.wx.MainActivity";
        /// <summary>
        /// Native helper created once by InitWxPay. A non-null value makes later InitWxPay calls
        /// return early and lets CheckWxInit query the native side.
        /// </summary>
        private AndroidJavaObject utils = null;
        private const string PayPost = "orders/wechat";
        /// <summary>
        /// Set by OnPaymentCallback and reset to false just before the native pay call, so
        /// OnApplicationPause can tell whether a result has arrived for the current payment.
        /// </summary>
        bool isCallBack = false;
        /// <summary>
        /// True from BuyGoods until the purchase ends through a failure path, a callback or a
        /// resume without a callback. IsPaying reports this value.
        /// </summary>
        bool starPay = false;
        #endregion

        /// <summary>
        /// Can be called more than once, because repeat calls return early once utils exists.
        /// </summary>
        public void Initialize()
        {
            InitWxPay();
        }

        /// <summary>
        /// 检查支付软件是否安装初始化
        /// </summary>
        /// <returns></returns>
        public bool IsAppInitialized()
        {
            return CheckWxInit();
        }

        /// <summary>
        /// currencyID becomes the product_id of the single items entry, and itemID goes into
        /// item_id. param, shopID, goodsID and index pass through to the order request unchanged.
        /// </summary>
        public void BuyGoods(string currencyID, int count, int itemID, int param = 0, int shopID = 0, int goodsID = 0, int index = 0)
        {
            Singlenton<WaitingForServer>.Instance.EventWaiting(WaitingForServer.EventName.Pay); // 挡一下来自不同入口的多次点击
            starPay = true;
            DebugUtil.Log("微信购买: {0}, 数量: {1}, 物品ID: {2}, 参数: {3}, 商店ID: {4}, 商品ID: {5}, 索引: {6}",
                currencyID,
                count,
                itemID,
                param,
                shopID,
                goodsID,
                index);

            // 直接请求
            WxPayRequest(currencyID, count, itemID, param, shopID, goodsID, index);
        }

        /// <summary>
        /// Receives the native result as text. The waiting state ends first, whatever the result.
        /// Only the integer codes -1 and -2 lead to more work, reopening the charge shop purchase
        /// view; any other number or non-numeric text does nothing further. Because the method is
        /// async void, it catches its own exceptions, including those from opening the view.
        /// </summary>
        public async void OnPaymentCallback(string result)
        {
            starPay = false;
            isCallBack = true;
            Singlenton<WaitingForServer>.Instance.EventDone(WaitingForServer.EventName.Pay);
            try
            {
                DebugUtil.Log("微信支付回调, 结果码:{0}", result);
                if (int.TryParse(result, out var code))
                {
                    switch (code)
                    {
                        case -2:
                        case -1:
                        {
                            await UI_ChargeShopPurchaseController.Open();
                            break;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                DebugUtil.LogError("WXPayHandle.WxPayCallback error:{0}", e);
            }
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // Acts only on resume (pauseStatus false) while a purchase is marked in progress and
            // no callback has arrived since the native pay call.
            if(starPay && !isCallBack && pauseStatus == false)
            {
                // 用户直接回到应用
                Debug.Log("用户直接回到应用");
                starPay = false;
                Singlenton<WaitingForServer>.Instance.EventDone(WaitingForServer.EventName.Pay);
            }
        }

        /// <summary>
        /// 是否正处于支付中
        /// </summary>
        /// <returns></returns>
        public bool IsPaying()
        {
            return starPay;
        }

        #region 微信支付

        /// <summary>
        /// 初始化微信支付
        /// </summary>
        private void InitWxPay()
        {
            try
            {
                DebugUtil.Log("开始初始化微信支付");
                if (utils != null)
                {
                    DebugUtil.LogG("微信初始化 utils 不为空 无需重复初始化", "InitWxPay");
                    return;
                }

                // The current activity is read from UnityPlayer's static field and passed to the
                // native init method. The using block disposes only the class handle, while utils
                // keeps the created object.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    utils = new AndroidJavaObject(WxAndroidClassName);
                    utils.Call(InitMethodName, jo);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(string.Format("初始化微信支付异常: {0}", e));
            }
        }

        /// <summary>
        /// 检查微信是否已经初始化并已安装
        /// </summary>
        private bool CheckWxInit()
        {
            try{
                // Returns false without calling native code when utils has not been created. Any
                // exception from the Java call also yields false.
                if (null == utils)
                {
                    DebugUtil.LogG("定位微信未安装问题: utils为空", "CheckWxInit");
                    return false;
                }
                bool result = utils.Call<bool>("IsWechatInstalled");
                if (!result)
                    DebugUtil.LogG("定位微信未安装问题: java方法返回失败", "CheckWxInit");
                return result;
            }
            catch(System.Exception e){
                Debug.LogError(string.Format("WxPayHandle.CheckWxInit Error: {0}", e));
                return false;
            }
        }

        private async void WxPayRequest(string currencyID, int count, int itemID, int param = 0, int shopID = 0, int goodsID = 0, int index = 0)
        {
            var actorID = (int)Singlenton<Actor>.Instance.Base.GetProp(ActorProp.ActorId);
            // The URL is built by plain concatenation with no separator added, so a PostURL ending
            // in "/api/" gives ".../api/orders/wechat".
            var payUrl = $"{Singlenton<AppConfig>.Instance.PostURL}{PayPost}";
            DebugUtil.Log("发送拉起微信支付请求地址: " + payUrl);

            // 将 items、shop、actor_id、item_id 包装成 JSON(因为协议指定传输格式为字符串)
            List<Items> items = new() { new Items { product_id = currencyID, count = count, param = param } };
            // For currencyID "gem", count 2 and param 0, this yields
            // [{"product_id":"gem","count":2,"param":0}], a one-element array as text.
            var itemJsonData = JsonConvert.SerializeObject(items);
            DebugUtil.Log("items.jsonData:{0}", itemJsonData);
            Shop shopData = new() { shop_id = shopID, goods_id = goodsID, index = index };
            var shopJsonData = JsonConvert.SerializeObject(shopData);
            
            // 创建POST请求数据对象
            var sendData = new PayRequestData(itemJsonData, actorID, itemID, shopJsonData);
            
            // 签名参数处理
            var signDic = new Dictionary<string, string>()
            {
                { "items",  sendData.items},
                { "actor_id", sendData.actor_id.ToString() },
                { "item_id", sendData.item_id.ToString() },
                { "shop",  sendData.shop},
                { "timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() }
            };
            // The signature dictionary reuses the exact strings placed in the body, so signed and
            // sent values match. The Unix-seconds timestamp appears only in this dictionary, not
            // in the body.
            var headData = PostHeader.PostHeaderInfo(signDic);

            try
            {
                var res = await HttpHelper.PostAsync(payUrl, sendData, headData);
                // Two codes are checked: res.code from HttpHelper, then the code inside the JSON
                // held in res.message. Both must be 0 before the native pay call.
                if (res.code != 0)
                {
                    CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("Pay_fail"));
                    DebugUtil.LogError(res.message);
                    starPay = false;
                    Singlenton<WaitingForServer>.Instance.EventDone(WaitingForServer.EventName.Pay);
                    return;
                }

                DebugUtil.Log("http消息请求成功！\n返回内容：" + res.message);
                WxPayServiceImpl.WebRequestResult webRequestResult =
                    JsonConvert.DeserializeObject<WxPayServiceImpl.WebRequestResult>(res.message);
                if (webRequestResult.code == 0)
                {
                    // Starting the native payment leaves starPay set; it is cleared later by
                    // OnPaymentCallback or OnApplicationPause.
                    BuyGoodsInWechat(webRequestResult.data);
                    DebugUtil.Log("拉起微信支付SDK成功");
                }
                else
                {
                    DebugUtil.LogError("拉起微信支付SDK失败");
                    UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Pay_fail"), EShowTipType.Error);
                    starPay = false;
                    Singlenton<WaitingForServer>.Instance.EventDone(WaitingForServer.EventName.Pay);
                }
            }
            catch (UnityWebRequestException e)
            {
                DebugUtil.LogError(e);
                
                // 从message中拆出json
                var pattern = @"\{.*\}";
                // The greedy pattern takes everything from the first '{' to the last '}' on one
                // line, since '.' does not match newlines. For example, a message ending in
                // {"code":1,"message":"x"} yields that object. Both branches show the same tip and
                // differ only in what they log.
                var match = System.Text.RegularExpressions.Regex.Match(e.Message, pattern);
                if (match.Success)
                {
                    var json = match.Value;
                    WxPayServiceImpl.WebRequestResult webRequestResult =
                        JsonConvert.DeserializeObject<WxPayServiceImpl.WebRequestResult>(json);
                    DebugUtil.LogError("请求失败, 服务器有错误响应: " + webRequestResult.message);
                    UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Pay_not_buy"), EShowTipType.Error);
                }
                else
                {
                    UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Pay_not_buy"), EShowTipType.Error);
                    DebugUtil.LogError("请求失败！");
                }
                starPay = false;
                Singlenton<WaitingForServer>.Instance.EventDone(WaitingForServer.EventName.Pay);
            }
        }

        /// <summary>
        /// 微信支付接口
        /// </summary>
        /// <param name="wxData"></param>
        private void BuyGoodsInWechat(WxData wxData)
        {
            // When the server returns code 0 with no data, this clears starPay and the Pay wait
            // event before returning.
            if (null == wxData)
            {
                Debug.LogError($"请求支付数据为空");
                starPay = false;
                Singlenton<WaitingForServer>.Instance.EventDone(WaitingForServer.EventName.Pay);
                return;
            }

            // Reset right before the native call so that a callback left over from an earlier
            // purchase does not stop OnApplicationPause from clearing this one.
            isCallBack = false;
            Debug.Log($"开始调起微信支付");
            // Arguments are AppID, partnerid, prepayid, package, noncestr, timestamp and sign,
            // then the strings WXPayHandle and OnPaymentCallback, the latter matching this class's
            // callback method. utils is used unchecked here, so InitWxPay must have created it.
            utils.Call(PayMethodName, AppID, wxData.partnerid, wxData.prepayid, wxData.package, wxData.noncestr, wxData.timestamp, wxData.sign, "WXPayHandle", "OnPaymentCallback");
        }
        #endregion

        #region json data

        /// <summary>
        /// Shape of the server reply, parsed both from a successful response and from JSON cut out
        /// of an error message. data is read only when code is 0.
        /// </summary>
        private class WebRequestResult
        {
            public int code;
            public string message;
            public WxData data;
        }

        /// <summary>
        /// Prepay fields forwarded unchanged to the native call; timestamp stays a string exactly
        /// as received.
        /// </summary>
        private class WxData
        {
            public string noncestr;
            public string package;
            public string partnerid;
            public string prepayid;
            public string sign;
            public string timestamp;
        }
        #endregion

        /// <summary>
        /// Request body passed to PostAsync. items and shop hold JSON text rather than objects, and
        /// the same text is what gets signed.
        /// </summary>
        [System.Serializable]
        private class PayRequestData
        {
            public string items;
            public int actor_id;
            public int item_id;
            public string shop;

            public PayRequestData(string items, int actorID, int itemID, string shop)
            {
                this.items = items;
                this.actor_id = actorID;
                this.item_id = itemID;
                this.shop = shop;
            }
        }

        /// <summary>
        /// One entry of the items array, serialized into the items string of the request.
        /// </summary>
        [System.Serializable]
        class Items
        {
            public string product_id;
            public int count;
            public int param;
        }

        /// <summary>
        /// Shop context serialized into the shop string; for example, shopID 3, goodsID 7 and index
        /// 0 give {"shop_id":3,"goods_id":7,"index":0}.
        /// </summary>
        [System.Serializable]
        public class Shop
        {
            public int shop_id;
            public int goods_id;
            public int index;
        }
    }
}
