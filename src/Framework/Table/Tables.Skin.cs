namespace cfg
{
    public partial class Tables
    {
        public SkinTable SkinCfg { get; } = new SkinTable();
    }

    /// <summary>The characters' skins (rows of SkinCfg), found by skin id and character.</summary>
    public class SkinTable : Table<long, CharacterCfg.DataCharacterSkin>
    {
        public SkinTable() : base("SkinCfg", r => Key(r.SkinID, r.RoleID)) { }

        static long Key(int skinId, int roleId) => ((long)roleId << 32) | (uint)skinId;

        public CharacterCfg.DataCharacterSkin Get(int skinId, int roleId) => GetOrDefault(Key(skinId, roleId));
    }
}

namespace cfg.CharacterCfg
{
    /// <summary>A character's skin: its number among the character's skins (1 is the default), its
    /// name, how it is got, and the item one of which buys it (0: it can't be bought).</summary>
    public class DataCharacterSkin
    {
        public int ID;
        public int RoleID;
        public int SkinID;
        public string NameLocal;
        public string AcquireLocal;
        public int ItemID;
        public ActorCfg.SkinUnlockType UnlockType;
    }
}

namespace cfg.ActorCfg
{
    public enum SkinUnlockType { SkinUnlockTypeNone, SkinUnlockTypeFavorability, SkinUnlockTypeGiftPack }
}
