/*
 * Tracks each purchase for analytics across its lifecycle: the caller caches a field set under a
 * key built from the purchase parameters, Flush adds the order id and sends a payment_init event,
 * and Success or Fail sends the final event and drops the cached entry. Each send copies the
 * cached fields into a pooled dictionary handed to the BI manager, so the cached fields stay in
 * place for the later event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Pay
{
    public static class PurchaseOrderBITracker
    {
        /// <summary>
        /// Read only when a success event is built, where it is sent as is_first_pay.
        /// </summary>
        public static bool IsFirstPurchase = false;
        public class PendingOrderInfo
        {
            public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
            /// <summary>
            /// Null or empty keys are ignored and an existing key is overwritten; returning this
            /// lets calls be chained.
            /// </summary>
            public PendingOrderInfo Add(string k, object v) { if (!string.IsNullOrEmpty(k)) Fields[k] = v; return this; }
            public bool TryGetValue(string k, out object v) => Fields.TryGetValue(k, out v);
        }
        
        public class JuLiangOrderInfo
        {
            public string goodsType;
            public string goodsName;
            public string goodsID;
            public int goodsCount;
            public string currency;
            public int amount;
        }

        /// <summary>
        /// Keyed by MakeKey strings; an entry lives from CachePending until Success or Fail removes
        /// it, while Flush leaves it in place.
        /// </summary>
        private static readonly Dictionary<string, PendingOrderInfo> _pending = new Dictionary<string, PendingOrderInfo>();
        private static readonly Dictionary<string, JuLiangOrderInfo> _pendingJuliang = new Dictionary<string, JuLiangOrderInfo>();

        private const string OrderIDKey = "order_id";
        private const string IsFirstBuyKey = "is_first_pay";
        private const string FailReasonKey = "fail_reason";

        public static string MakeKey(string currencyID, int count, int itemID, int shopID, int goodsID, int index)
        {
            // Joins the six parts with pipes, e.g. ("gem", 2, 10, 3, 7, 0) gives "gem|2|10|3|7|0",
            // so the same purchase parameters map to the same entry.
            return $"{currencyID}|{count}|{itemID}|{shopID}|{goodsID}|{index}";
        }

        public static void CachePending(string key, PendingOrderInfo info)
        {
            if (string.IsNullOrEmpty(key) || info == null) return;
            _pending[key] = info;
        }

        public static bool Flush(string key, string orderSn)
        {
            if (!_pending.TryGetValue(key, out var info)) { DebugUtil.Log("PurchaseOrderBITracker Flush cannot find key: {0}", key); return false; }
            // The order id is stored in the cached fields, so the later success or fail event
            // carries it too; a null order number becomes an empty string.
            info.Add(OrderIDKey, orderSn ?? string.Empty);
            
            var sdkInfo = BIManager.Instance.DictionaryPool.GetDictFromPool();
            foreach (var kv in info.Fields){
                sdkInfo.Add(kv.Key, kv.Value);
            }

            BIManager.Instance.TrackEventWithRecycleDic("payment_init", sdkInfo);
            return true;
        }

        public static bool Success(string key)
        {
            if (!_pending.TryGetValue(key, out var info)) { DebugUtil.Log("PurchaseOrderBITracker Success cannot find key: {0}", key); return false; }
            
            var sdkInfo = BIManager.Instance.DictionaryPool.GetDictFromPool();
            foreach (var kv in info.Fields){
                sdkInfo.Add(kv.Key, kv.Value);
            }
            sdkInfo.Add(IsFirstBuyKey, IsFirstPurchase);
            
            BIManager.Instance.TrackEventWithRecycleDic("payment_success", sdkInfo);
            _pending.Remove(key);
            
            return true;
        }

        public static void Fail(string key, string reason = "cancel")
        {
            if (!_pending.TryGetValue(key, out var info)) { DebugUtil.Log("PurchaseOrderBITracker Fail cannot find key: {0}", key); return; }
            
            // Ensures a fail event always has order_id, using an empty string when Flush was never
            // called for this key.
            if (!info.TryGetValue(OrderIDKey, out var existing)) info.Add(OrderIDKey, string.Empty);
            
            var sdkInfo = BIManager.Instance.DictionaryPool.GetDictFromPool();
            foreach (var kv in info.Fields){
                sdkInfo.Add(kv.Key, kv.Value);
            }
            // A null or empty reason leaves fail_reason out of the event.
            if (!string.IsNullOrEmpty(reason)) sdkInfo.Add(FailReasonKey, reason);
            BIManager.Instance.TrackEventWithRecycleDic("payment_fail", sdkInfo);
            _pending.Remove(key);
        }
        
        public static void CachePendingJuLiang(string key, JuLiangOrderInfo info)
        {
            Debug.Log("未开启SDK_BYTEDANCE宏");
        }

        public static void BiToJuLiang(string key, string paymentChannel)
        {
            Debug.Log("未开启SDK_BYTEDANCE宏");
        }
    }
}
