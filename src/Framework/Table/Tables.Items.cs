using System.Collections.Generic;

namespace cfg
{
    public partial class Tables
    {
        public Table<int, ActorCfg.DataItem> Item { get; } = new Table<int, ActorCfg.DataItem>("Item", r => r.ID);
        /// <summary>Reward rows: several rows share one Id (one gift gives several items).</summary>
        public Table<int, ActorCfg.DataRewards> Rewards { get; } = new Table<int, ActorCfg.DataRewards>("Rewards", r => r.Id);
        public Table<int, ShopData> Shop { get; } = new Table<int, ShopData>("Shop", r => r.Id);
        public Table<int, ActorCfg.DataShopContent> ShopContent { get; } = new Table<int, ActorCfg.DataShopContent>("ShopContent", r => r.Id);
        public Table<int, ChargeCfg.DataCurrencyShopCfg> CurrencyShopCfg { get; } = new Table<int, ChargeCfg.DataCurrencyShopCfg>("CurrencyShopCfg", r => r.Id);
        public Table<int, ActorCfg.DataGacha> Gacha { get; } = new Table<int, ActorCfg.DataGacha>("Gacha", r => r.Id);
        public Table<int, FunctionLockCfg.DataFunctionLock> FunctionLock { get; } = new Table<int, FunctionLockCfg.DataFunctionLock>("FunctionLock", r => r.Id);
        public Table<int, CharacterCfg.DataCharacterAttri> CharacterAttri { get; } = new Table<int, CharacterCfg.DataCharacterAttri>("CharacterAttri", r => r.ID);
        public Table<int, CharacterCfg.DataJobAttri> JobAttri { get; } = new Table<int, CharacterCfg.DataJobAttri>("JobAttri", r => r.ID);
    }

    /// <summary>Where a jump goes; the two spellings of the level and shop jumps are one member each.</summary>
    public enum JumpFuncType
    {
        None = 0,
        StageId = 1, JumpToLevel = StageId,
        ShopIndex = 2, ShowShopDetail = ShopIndex,
        BuyDiamond = 3,
        BuyEnergy = 4,
        FightLevel2 = 5,
    }

    public enum ShopType { Normal = 1, Gift = 2, Exchange = 3, Cloth = 4, Charge = 5 }

    /// <summary>A shop: its name key and type.</summary>
    public class ShopData
    {
        public int Id;
        public string Name;
        public ShopType Type;
    }
}

namespace cfg.item
{
    public class ItemCounts
    {
        public int Id;
        public int Count;
    }
}

namespace cfg.ActorCfg
{
    /// <summary>How an item is used (Param1 of its row).</summary>
    public enum ItemUseType
    {
        None = 0,
        /// <summary>Opens into the rewards of Param2.</summary>
        Gift = 1,
        /// <summary>The player picks from Selections.</summary>
        OptionalGift = 2, SelectChest = OptionalGift,
        /// <summary>Jumps (ItemJumpType, JumpToParam).</summary>
        JumpTo = 3,
        /// <summary>Adds energy.</summary>
        Energy = 4,
    }

    public class DataItem
    {
        public int ID;
        public string NameLocal;
        public string IntroductionKey;
        public string IntroductionTitleKey;
        public string IconPath;
        public bool HideStockNumber;
        public int[] Acquisition = new int[0];
        public int Param1;
        public int Param2;
        public int MaxCount;
        public JumpFuncType JumpType;
        public int JumpToParam;
        public List<item.ItemCounts> Selections = new List<item.ItemCounts>();
        public string CoinIconPath;
        public StorageItemType StorageType;
    }

    /// <summary>Where an item is kept: the bag, or as a character (a drawn character's item).</summary>
    public enum StorageItemType { Normal = 0, Char = 1 }

    public class DataRewards
    {
        public int Id;
        public int ItemID;
        public int MaxCount;
    }

    /// <summary>A shop entry: the item it sells, its price and limits.</summary>
    public class DataShopContent
    {
        public int Id;
        public string NameLocal;
        public int ItemID;
        public int PriceID;
        public int PriceCount;
        public int MaxPurchaseCount;
        public int IsLimitTime;
        public int SellOutHidden;
        public int RefreshType;
        public int CurrencyShopID;
        public string Unlocks;
    }

    /// <summary>A gacha: the patio coin, its price and the characters it exchanges for.</summary>
    public class DataGacha
    {
        public int Id;
        public int PatioCoin;
        public int PatioPrice;
        public int[] PatioItemList = new int[0];
    }
}

namespace cfg.ChargeCfg
{
    public enum ProductType { Diamond = 1, Gift = 2, MonthCard = 3 }

    /// <summary>A paid product: its store id, name and price in yuan.</summary>
    public class DataCurrencyShopCfg
    {
        public int Id;
        public string Name;
        public string NameLocal;
        public string ProductId;
        public int NowPriceRMB;
        public string IconPath;
        public ProductType ProductTypes;
        public bool Consumable = true;
    }
}

namespace cfg
{
    public static partial class FunctionLockCfg
    {
        /// <summary>A feature that unlocks: its banner icon and where its banner jumps.</summary>
        public partial class DataFunctionLock
        {
            public int Id;
            public string IconPath;
            public JumpFuncType JumpType;
        }
    }
}

namespace cfg.CharacterCfg
{
    public enum StartStar { One_star = 1, Two_star, Three_star, Four_star, Five_star, Six_star }

    public class DataCharacterAttri
    {
        public int ID;
        public int RoleID;
        public Ejob Job;
        public StartStar StartStar;
        public string NameLocal;
        public string HeadPath;
        public int WeaponId;
        /// <summary>The role whose model the character uses.</summary>
        public int NameID => RoleID;
        public System.Collections.Generic.Dictionary<ActorCfg.AttributeType, float> AttributeGroup = new System.Collections.Generic.Dictionary<ActorCfg.AttributeType, float>();
    }

    public class DataJobAttri
    {
        public int ID;
        public string IconPath;
        public string Desc;
        public string DisplayName;
    }
}
