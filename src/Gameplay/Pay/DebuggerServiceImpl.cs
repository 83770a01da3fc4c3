/*
 * Sends a purchase straight to a server order endpoint without any store payment flow, for the
 * payment service interface. BuyGoods shows the pay spinner, sets the in-progress flag and starts
 * the async request; DebuggerPayRequest builds the form body and headers, posts them, and reports
 * the outcome to PurchaseOrderBITracker under one key. Every handled outcome, whether success,
 * server error code or web request exception, clears the flag and completes the spinner wait, so
 * IsPaying turns false again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Cysharp.Threading.Tasks;
using GameWrapper.Pay;
using Gameplay.Net;
using LC.Newtonsoft.Json;
using NORSANIX;
using PhxhSDK;

namespace Gameplay.Pay
{
    public class DebuggerServiceImpl : IPaymentService
    {
        /// <summary>
        /// Appended to AppConfig.PostURL with no separator, so PostURL must already end with one.
        /// </summary>
        private const string PayPost = "orders/debugger";

        private bool isCallBack;
        
        /// <summary>
        /// The in-progress flag read by IsPaying; it is set in BuyGoods before the request starts.
        /// </summary>
        private bool starPay = false;
        /// <summary>
        /// Key built from the purchase arguments before the post, so the Flush, Success and Fail
        /// calls for one order all use the same tracker entry.
        /// </summary>
        private string mixKey;

        public void Initialize()
        {
            

        }

        public bool IsAppInitialized()
        {
            return true;
        }

        public void BuyGoods(string currencyID, int count, int itemID, int shopID = 0, int goodsID = 0, int index = 0, bool isRefundPunish = false)
        {
            Singlenton<LoadingSpinnerManager>.Instance.StartWaitingFor(LoadingSpinnerManager.EventName.Pay, 0.5f);
            this.starPay = true;
            DebugUtil.Log("Debugger 购买: {0}, 数量: {1}, 物品ID: {2}, 商店ID: {3}, 商品ID: {4}, 索引: {5}", currencyID, count, itemID, shopID, goodsID, index);
            // Not awaited, because DebuggerPayRequest is async void; BuyGoods returns while the
            // post is still pending.
            DebuggerPayRequest(currencyID, count, itemID, shopID, goodsID, index, isRefundPunish);
        }

        public async void OnPaymentCallback(string result)
        {
        }

        public void OnApplicationPause(bool pauseStatus)
        {
        }

        public bool IsPaying()
        {
            
            return this.starPay;
        }

        [System.Serializable]
        private class PayRequestData
        {
            public string items;
            public string channel;
            public int actor_id;
            public int item_id;
            public string shop;
            public string label;
            public string third_user_id;
            public string ta_distinct_id;
            public int is_refund_punish;

            /// <summary>
            /// Caller arguments are copied as they are; third_user_id and ta_distinct_id are read
            /// from singletons at construction time.
            /// </summary>
            public PayRequestData(string items, string channel, int actorID, int itemID, string shop, string label, bool isRefundPunish)
            {
                this.items = items;
                this.channel = channel;
                this.actor_id = actorID;
                this.item_id = itemID;
                this.shop = shop;
                this.label = label;
                this.third_user_id = Singlenton<IAPManager>.Instance.OpenId;

                // The "as" cast gives null when the helper is missing or of another type, and
                // ta_distinct_id then stays null.
                var helper = Singlenton<SDKManager>.Instance.GetSdkHelper(SDKManager.SdkName.ThinkData) as ThikingDataHelper;
                if (helper != null)
                {
                    string distinctId = helper.GetDistinctId();
                    ta_distinct_id = distinctId;
                }

                // The server gets the flag as an int, so true becomes 1 and false becomes 0.
                is_refund_punish = isRefundPunish ? 1 : 0;

            }
        }
        
        [System.Serializable]
        private class Items
        {
            public string product_id;
            public int count;
        }

        [System.Serializable]
        public class Shop
        {
            public int shop_id;
            public int goods_id;
            public int index;
        }

        /// <summary>
        /// Shape of the JSON text held in the transport result's message, as opposed to the global
        /// WebRequestResult that HttpHelper returns.
        /// </summary>
        private class WebRequestResult
        {
            public int code;
            public string message;
            public PayOrderData data;
        }

        private class PayOrderData
        {
            public string order_sn;
        }
        
        private async void DebuggerPayRequest(string currencyID, int count, int itemID, int shopID = 0, int goodsID = 0, int index = 0, bool isRefundPunish = false)
            {
                int actorID = (int)Singlenton<Actor>.Instance.Base.GetProp(ActorProp.ActorId);
                string payUrl = Singlenton<AppConfig>.Instance.PostURL + PayPost;
                DebugUtil.Log("发送拉起Debugger支付请求地址: " + payUrl);
        
        
                // The items field carries JSON text inside the body, for example currencyID "gem"
                // and count 2 serialize to [{"product_id":"gem","count":2}].
                List<Items> itemsList = new List<Items> { new Items { product_id = currencyID, count = count } };
                string itemJsonData = JsonConvert.SerializeObject(itemsList);
                DebugUtil.Log("items.jsonData:{0}", itemJsonData);
        
                Shop shopData = new Shop
                {
                    shop_id = shopID,
                    goods_id = goodsID,
                    index = index,
                };
        
                string shopJsonData = JsonConvert.SerializeObject(shopData);
                string channel = RenterelSDK.AOT.VersionUpdate.PackDataInst.Inst.localInfo.workSpace;
                string label = Singlenton<AppConfig>.Instance.Current.label;
        
                PayRequestData sendData = new PayRequestData(itemJsonData, channel, actorID, itemID, shopJsonData, label, isRefundPunish);

                // String copy of the body fields plus a Unix-seconds timestamp, used only to build
                // the headers; the timestamp is not part of the posted body.
                var dict = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "items", sendData.items },
                    { "channel", sendData.channel },
                    { "actor_id", sendData.actor_id.ToString() },
                    { "item_id", sendData.item_id.ToString() },
                    { "shop", sendData.shop },
                    { "label", sendData.label },
                    { "third_user_id", sendData.third_user_id },
                    { "ta_distinct_id", sendData.ta_distinct_id },
                    { "is_refund_punish", sendData.is_refund_punish.ToString() },
                    { "timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() }
                };
        
                // Headers come from this dictionary and the two configured keys, so any field
                // added to the body should be added here too.
                var headData = PostHeader.PostHeaderInfo(dict, Singlenton<AppConfig>.Instance.httpKey, Singlenton<AppConfig>.Instance.httpAccessKey);
        
                mixKey = PurchaseOrderBITracker.MakeKey(currencyID, count, itemID, shopID, goodsID, index);
                try
                {
                    // The posted body is the PayRequestData object, not the dictionary.
                    global::WebRequestResult res = await HttpHelper.PostAsync(payUrl, sendData, headData);
                    DebugUtil.Log("http消息请求成功！\n返回内容：" + res.message);
        
                    var result = JsonConvert.DeserializeObject<WebRequestResult>(res.message);
                    // A response without data gives an empty order ID, which is still passed to
                    // Flush on success.
                    string orderID = result.data == null ? string.Empty : result.data.order_sn;
        
                    // Only code 0 counts as success; any other code shows the Pay_fail tip and is
                    // logged to the tracker as that code.
                    if (result.code == 0)
                    {
                        PurchaseOrderBITracker.Flush(mixKey, orderID);
                        PurchaseOrderBITracker.Success(mixKey);
                        DebugUtil.Log("Debugger支付订单成功");
                        this.starPay = false;
                        Singlenton<LoadingSpinnerManager>.Instance.CompleteWaiting(LoadingSpinnerManager.EventName.Pay);
                    }
                    else
                    {
                        UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Pay_fail"), EShowTipType.Error);

                        this.starPay = false;
                        Singlenton<LoadingSpinnerManager>.Instance.CompleteWaiting(LoadingSpinnerManager.EventName.Pay);
                        PurchaseOrderBITracker.Fail(mixKey, result.code.ToString());
                    }
                }
                catch (UnityWebRequestException e)
                {
                    DebugUtil.LogError(e);

                    // Greedy match from the first '{' to the last '}' on one line; for example, a
                    // message ending in 400 {"code":3,"message":"x"} yields the object. Because
                    // '.' does not match newlines, JSON spread over several lines does not match.
                    string pattern = @"\{.*\}";
                    var match = System.Text.RegularExpressions.Regex.Match(e.Message, pattern);
                    if (match.Success)
                    {
                        var json = match.Value;
                        var res = JsonConvert.DeserializeObject<WebRequestResult>(json);
                        DebugUtil.LogError("请求失败, 服务器有错误响应: " + res.message);

                        // Both branches show the same Pay_not_buy tip; the parsed server message
                        // is used only in the log.
                        UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Pay_not_buy"), EShowTipType.Error);
                    }
                    else
                    {
                        UITipsManager.ShowTips(CommonUtils.GetLocalizeText("Pay_not_buy"), EShowTipType.Error);
                        DebugUtil.LogError("请求失败！");
                    }

                    this.starPay = false;
                    Singlenton<LoadingSpinnerManager>.Instance.CompleteWaiting(LoadingSpinnerManager.EventName.Pay);
                    // The raw exception message, not the server code, is recorded as the failure
                    // reason.
                    PurchaseOrderBITracker.Fail(mixKey, e.Message);
                }
            }
    }
}
