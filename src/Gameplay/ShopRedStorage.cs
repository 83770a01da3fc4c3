/*
 * Serializable record of which shop types, shops and shop items still carry a red-point badge,
 * plus which gift and unlock items have already been recorded. The add methods insert without
 * duplicates and create a key's list on first use. The remove methods drop one entry and delete
 * the key once its list is empty, so as long as only these methods touch ShopDic and ShopItemDic,
 * a present key means a pending badge, which the ContainsKey checks rely on. Only the two
 * AddStorageShop overloads raise StorageMgr's SyncForce flag.
 */
using System.Collections.Generic;
using cfg;
using cfg.ActorCfg;
using RenterelSDK;
using Newtonsoft.Json;

namespace Gameplay
{
    [System.Serializable]
    public class ShopRedStorage
    {
        //旧的购买礼包，不分商店
        public Dictionary<int, List<uint>> OldGiftShopItems = new Dictionary<int, List<uint>>();
        
        //解锁的物品，不分商店
        public Dictionary<int, List<uint>> UnlockShopItems = new Dictionary<int, List<uint>>();

        /// <summary>
        /// Shop ids per shop type with a pending badge; a type key is removed as soon as its last
        /// shop is.
        /// </summary>
        public Dictionary<ShopType, List<int>> ShopDic = new Dictionary<ShopType, List<int>>();
        
        /// <summary>
        /// Item ids per shop with a pending badge; an emptied shop key is removed, so
        /// CheckShopHasItemRed only needs ContainsKey.
        /// </summary>
        public Dictionary<int, List<uint>> ShopItemDic = new Dictionary<int, List<uint>>();

        /// <summary>
        /// Replaces the stored gift list of shopId with items. An existing list is cleared and
        /// refilled without duplicates, so [5,5,7] becomes [5,7], while a new entry copies items as
        /// given and keeps [5,5,7].
        /// </summary>
        public void AddStorageShop(int shopId, List<uint> items)
        {
            if (OldGiftShopItems.TryGetValue(shopId, out var list))
            {
                list.Clear();
                foreach (var item in items)
                {
                    if(!list.Contains(item)) list.Add(item);
                }
            }
            else
            {
                OldGiftShopItems[shopId] = new List<uint>(items);
            }
            // SyncForce is raised on every call, even when the stored list ends up unchanged.
            Singlenton<StorageMgr>.Instance.SyncForce = true;
        }

        public void AddStorageShop(ShopType shopType, int shopId)
        {
            if(!ShopDic.TryGetValue(shopType, out var dic))
            {
                ShopDic[shopType] = new List<int> {shopId};
            }
            else
            {
                if(!dic.Contains(shopId)) dic.Add(shopId);
            }
            Singlenton<StorageMgr>.Instance.SyncForce = true;
        }

        /// <summary>
        /// itemID always goes into ShopItemDic; with isConditionItem it is also kept in
        /// UnlockShopItems, which CheckUnlockItemHasShowed reads and which no method here ever
        /// removes from.
        /// </summary>
        public void AddStorageShopItem(int shopId, uint itemID, bool isConditionItem = false)
        {
            //城外解锁的物品也会显示红点
            if (isConditionItem)
            {
                if (UnlockShopItems.TryGetValue(shopId, out var unlocklist))
                {
                    if(!unlocklist.Contains(itemID)) unlocklist.Add(itemID);
                }
                else
                {
                    UnlockShopItems[shopId] = new List<uint> { itemID };
                }
            }
            
            if (!ShopItemDic.TryGetValue(shopId, out var list))
            {
                ShopItemDic[shopId] = new List<uint> { itemID };
            }
            else
            {
                if(!list.Contains(itemID)) list.Add(itemID);
            }
        }

        /// <summary>
        /// Returns true only when this call emptied the shop's list and deleted its key; an unknown
        /// shop, or items left over, give false. For shop 3 holding [10,11], removing 10 returns
        /// false and then removing 11 returns true.
        /// </summary>
        public bool RemoveShopItemAndCheckIsEmpty(int shopID, uint itemID)
        {
            if (ShopItemDic.TryGetValue(shopID, out var dic))
            {
                dic.Remove(itemID);
                if (dic.Count > 0) return false;
                ShopItemDic.Remove(shopID);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same rule per shop type: true means the last badged shop of that type was just removed.
        /// </summary>
        public bool RemoveShopAndCheckIsEmpty(ShopType shopType, int shopID)
        {
            if (ShopDic.TryGetValue(shopType, out var dic))
            {
                dic.Remove(shopID);
                if (dic.Count > 0) return false;
                ShopDic.Remove(shopType);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when itemID is in the list last stored for shopID by the list-taking AddStorageShop
        /// overload.
        /// </summary>
        public bool CheckOldGiftItem(uint itemID, int shopID)
        {
            if (OldGiftShopItems.TryGetValue(shopID, out var dic))
            {
                return dic.Contains(itemID);
            }
            return false;
        }

        public bool CheckUnlockItemHasShowed(uint itemID, int shopID)
        {
            if (UnlockShopItems.TryGetValue(shopID, out var dic))
            {
                return dic.Contains(itemID);
            }
            return false;
        }

        public bool CheckShopHasItemRed(int shopID)
        {
            return ShopItemDic.ContainsKey(shopID);
        }

        public bool CheckShopTypeRed(ShopType shopType)
        {
            return ShopDic.ContainsKey(shopType);
        }

        public bool CheckShopRed(ShopType shopType, int shopID)
        {
            if (ShopDic.TryGetValue(shopType, out var shopIds))
                return shopIds.Contains(shopID);
            return false;
        }

        public bool CheckStorageShopItemRed(int shopId, uint shopItemID)
        {
            if (ShopItemDic.TryGetValue(shopId, out var idList))
                return idList.Contains(shopItemID);
            return false;
        }
    }
}
