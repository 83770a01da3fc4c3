/*
 * Wraps a shop entry sent by the server with its table rows (shop content, item, currency shop)
 * and works out what the shop screen needs: purchase limits, remaining count, price, sold-out and
 * hidden state, and whether the entry can be bought. The constructor copies the server fields,
 * resolves the rows and, for entries with unlock conditions, registers a condition reaction whose
 * callback flips UnLock and raises the free-item red point. InitShopRedNode attaches a dynamic
 * red-point node later, and Dispose removes both the reaction and the node. Most queries read
 * ShopItemCfg, so they rely on the ShopContent row having been found.
 */
using System;
using cfg.ActorCfg;
using cfg.ChargeCfg;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using Framework.Condition;
using Framework.EventManager;
using Gameplay;
using Gameplay.Module.PackageGift;
using Gameplay.Net;
using Gameplay.Package;
using Json.Login;
using PhxhSDK;
using Utilities;

public class ShopItemForDisplay : ShopItem
{
    public readonly int ShopID;
    public DataItem ItemCfg;//礼包需要
    public DataShopContent ShopItemCfg;//ShopItem
    public DataCurrencyShopCfg CurrencyCfg;//价格道具id
    public bool HasPossessed;//是否拥有
    public int Weight;//权重
    /// <summary>
    /// Uses the server EndTime when it is non-zero; otherwise it uses the end time of the shop
    /// refresh cycle given by the config's RefreshType.
    /// </summary>
    public uint RealEndTime;//实际结束时间，会处理0的情况
    public RedPointNodeShop RedPointNodeShop = null;//红点
    public bool ShowRedNode = false;//显示红点
    public bool UnLock = false;//解锁
    public bool ConditionItem = false; //条件礼包
    /// <summary>
    /// Zero means no reaction is registered yet. AddLockConditionReaction checks it so the reaction
    /// is never added twice, and Dispose passes it back to remove the reaction.
    /// </summary>
    private int unLockConditionId;//解锁条件红点
    public bool IsPremiumAccountItem = false;     //是否优惠账户下的商品
    public string Name => ShopItemCfg.NameLocal.GetLocalizeText();

    public ShopManager.product_info ProductInfo;

    private void AddLockConditionReaction()
    {
        if (unLockConditionId == 0)
        {
            unLockConditionId = Singlenton<ConditionReactor>.Instance.AddReaction(ShopItemCfg.Unlocks, OnUnlockConditionChanged);
        }
    }

    /// <summary>
    /// Acts only on the first true result, so later true results do nothing. After setting UnLock
    /// it yields to a later frame before reading the shop data and refreshing the red point.
    /// </summary>
    private async void OnUnlockConditionChanged(bool result, object callBackParam, int reactionID)
    {
        if (result && !UnLock)
        {
            UnLock = true;
            DebugUtil.Log("商品 {0} 解锁", id);
            await UniTask.Yield();

            var shopData = Singlenton<ShopManager>.Instance.GetShopData(ShopID);
            if (shopData != null)
            {   
                //但是已经解锁的时候要显示去显示了
                if (!IsSoldOut() && IsFree())
                {
                    Singlenton<ShopManager>.Instance.SetFreeShopItemRedNode(this);
                    Singlenton<EventManager<EventName>>.Instance.Send(EventName.RefreshShopPurchaseIfOpen);
                }
            }
     
        }
    }

    public ShopItemForDisplay(ShopItem data, int shopID, bool isPremiumAccountItem = false)
    {
        ShopID = shopID;
        this.id = data.id;
        this.PurchaseCount = data.PurchaseCount;
        this.PriceId = data.PriceId;
        this.PriceCount = data.PriceCount;
        this.MaxPurchaseCount = data.MaxPurchaseCount;
        Weight = data.Sort;
        IsPremiumAccountItem = isPremiumAccountItem;

        // The server id is cast to int to look up the ShopContent row. If the row is missing, only
        // the copied server fields are set.
        DataShopContent dataShopContent = Singlenton<TableManager>.GetSingleton().Tables.ShopContent.GetOrDefault((int)data.id);

        if (dataShopContent != null)
        {

            ShopItemCfg = dataShopContent;

            //礼包做特殊处理
            if (data.EndTime != 0u) {
                RealEndTime = data.EndTime ;
            } else {
                RealEndTime = Singlenton<ShopManager>.Instance.GetShopEndTime(ShopItemCfg.RefreshType);
            }
          
            
            DataItem dataItem = Singlenton<TableManager>.GetSingleton().Tables.Item.GetOrDefault(ShopItemCfg.ItemID);
            
            // If the Item row is missing, ItemCfg stays null, no condition reaction is registered
            // and HasPossessed keeps its default of false.
            if (dataItem != null && ShopItemCfg != null) {
                
                ItemCfg = dataItem;
                //条件
                if (!String.IsNullOrEmpty(ShopItemCfg.Unlocks)) {
                    ConditionItem = true;
                    AddLockConditionReaction();
                }

                // A MaxCount above zero caps how many can be owned. For example, max 1 with 1
                // already held sets HasPossessed to true; zero or a negative value means no cap.
                int max = dataItem.MaxCount;

                if (max > 0) {
                    uint count = Singlenton<CategoryManager>.Instance.GetItemCount(dataItem.ID);

                    if (count >= max) {
                        HasPossessed = true;
                    } else {
                        HasPossessed = false;
                    }
                } else {
                    HasPossessed = false;
                }
            } else {
                DebugUtil.LogWarning("Item 表无法获取 {0} 物品信息", ShopItemCfg.ItemID);
            }

            // A null result marks the entry as bought with an in-game item rather than paid for,
            // which changes the report data and GetPriceCount.
            CurrencyCfg = Singlenton<TableManager>.GetSingleton().Tables.CurrencyShopCfg.GetOrDefault(dataShopContent.CurrencyShopID);

            // Runs after CurrencyCfg is resolved because BuildReportData branches on it.
            BuildReportData();
        } else {
            DebugUtil.LogWarning("ShopContent 表无法获取 服务器下发的 {0} 的物品信息 ", data.id);
        }
    }

    public void BuildReportData()
    {
        ProductInfo = new ShopManager.product_info() { product_id = (int)this.id };

        if (CurrencyCfg != null)
        {
            ProductInfo.product_purchase_id = CurrencyCfg.Id;
            ProductInfo.product_name = CurrencyCfg.Name;
            ProductInfo.product_type = "付费购买";
        }
        else
        {
            ProductInfo.product_name = Name;
            ProductInfo.product_type = "道具购买";
        }
    }

    public void InitShopRedNode(RedPointNodeShop redRoot)
    {
        // Skips when there is no parent node or one already exists, so each entry gets at most one
        // dynamic node.
        if (redRoot == null || RedPointNodeShop != null)
            return;

        var shopInfo = (ShopRedType.Item, new RedPointNodeShop.ShopInfo()
        {
            shopID = ShopID,
            itemID = this.id,
        });
        // Condition entries are excluded here; their free red point is set by the unlock callback
        // instead.
        if (!this.ConditionItem && !IsSoldOut() && IsFree())
        {
            Singlenton<ShopManager>.Instance.SetFreeShopItemRedNode(this);
        }
        else
        {
            Singlenton<ShopManager>.Instance.CloseFreeShopItemRedNode(id, ShopID);
        }

        RedPointNodeShop = Singlenton<RedPointManager>.Instance.AddDynamicNode(cfg.RedPoint.NodeType.iShopGoods,
            redRoot, shopInfo) as RedPointNodeShop;
    }
    
    /// <summary>
    /// 获取最大购买次数
    /// </summary>
    /// <returns></returns>
    public int GetMaxPurchaseCount()
    {
        if (IsNoLimit())
        {
            // 999 is the value reported for unlimited entries.
            return 999;
        }
        // Limited-time entries take the server-sent limit; the others take the table limit.
        return IsLimitedTimeGoods() ? MaxPurchaseCount : ShopItemCfg.MaxPurchaseCount;
    }

    /// <summary>
    /// 剩余次数 , 无限额返回999
    /// </summary>
    /// <returns></returns>
    public int RemainSoldCount()
    {
        if (IsNoLimit())
        {
            return 999;
        }
        // Example: a limited-time entry with MaxPurchaseCount 5 and PurchaseCount 2 gives 3. A
        // result of 0 or less counts as sold out.
        return IsLimitedTimeGoods() ? (int)(MaxPurchaseCount - PurchaseCount) : ShopItemCfg.MaxPurchaseCount - (int)PurchaseCount;
    }

    public bool CanPurchase()
    {
        // A condition entry also needs UnLock to be true, so a locked entry cannot be bought even
        // if stock remains.
        if (ConditionItem)
        {   
            //解锁后必须回到解锁界面去点击购买
            return UnLock && !IsSoldOut();
        }
        return !IsSoldOut();
    }

    /// <summary>
    /// 已经售卖完了
    /// </summary>
    /// <returns></returns>
    public bool IsSoldOut()
    {
        if (IsNoLimit())
        {
            return false;
        }
        return RemainSoldCount() <= 0;
    }

    /// <summary>
    /// 需要被隐藏， 包括赠品限时道具， 商城中的例子就是周五的玩家准上线主题的平和之器
    /// </summary>
    /// <returns></returns>
    public bool NeedHide()
    {
        // The current server time is converted to UTC Unix seconds and checked against the sale
        // window. A StartTime or RealEndTime of 0 leaves that side of the window open.
        if (IsLimitedTimeGoods())
        {
            var time = Singlenton<ShopManager>.Instance.GetCurrentServerTime();
            var unixTimestamp = new DateTimeOffset(time, TimeSpan.Zero).ToUnixTimeSeconds();

            if (this.StartTime > 0 && unixTimestamp < this.StartTime)
                return true;

            if (this.RealEndTime > 0 && unixTimestamp >= this.RealEndTime)
                return true;
        }

        // Outside the time check, an entry is hidden only when it is sold out and the table sets
        // SellOutHidden to 1.
        if (!IsSoldOut())
        {
            return false;
        }
        return ShopItemCfg.SellOutHidden == 1;
    }

    /// <summary>
    /// 是否为无限制
    /// </summary>
    public bool IsNoLimit()
    {
        // -1 marks unlimited, read from the server field or the table depending on whether the
        // entry is limited-time.
        if (IsLimitedTimeGoods())
            return this.MaxPurchaseCount == -1;
        else
            return ShopItemCfg.MaxPurchaseCount == -1;
    }

    private bool IsLimitedTimeGoods()
    {
        // A non-zero IsLimitTime makes the limit and price getters read the server-sent fields
        // instead of the table.
        return ShopItemCfg.IsLimitTime != 0;
    }
    
    /// <summary>
    /// 价格ID
    /// </summary>
    public int GetPriceId()
    {
        return IsLimitedTimeGoods() ? (int)PriceId : ShopItemCfg.PriceID;
    }
    /// <summary>
    /// 消耗的数量(价格)
    /// </summary>
    /// <returns></returns>
    public int GetPriceCount()
    {
        // A currency shop row overrides every other price source.
        if (CurrencyCfg != null)
        {
            return CurrencyCfg.NowPriceRMB;
        }
        return IsLimitedTimeGoods() ? (int)PriceCount : ShopItemCfg.PriceCount;
    }

    public bool IsFree()
    {
        // A price of 0 or less counts as free, which drives the free-item red point.
        return GetPriceCount() <= 0;
    }

    public void Dispose()
    {
        // Call this when the display entry is dropped. Setting the node to null afterward lets a
        // later InitShopRedNode create a new one.
        Singlenton<ConditionReactor>.Instance.RemoveReaction(unLockConditionId);

        if (RedPointNodeShop == null)
            return;

        Singlenton<RedPointManager>.Instance.RemoveDynamicNode(RedPointNodeShop);
        RedPointNodeShop = null;
    }

    public void GetSkinDisplayInfoForSkinGift(out int roleID,out int skinID)
    {
        // Subtracts a fixed offset from the gift's item ID to find the linked item, then reads its
        // Param1 and Param2 as the role and skin IDs. This requires ItemCfg to be set.
        int targetItemID = ItemCfg.ID - 10000000;
        DataItem targetItem = Singlenton<TableManager>.Instance.Tables.Item.Get(targetItemID);
        roleID = targetItem.Param1;
        skinID = targetItem.Param2;
    }
}
