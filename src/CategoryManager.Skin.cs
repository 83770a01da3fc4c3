using cfg;
using cfg.ActorCfg;

/// <summary>Skins as items: a skin item (use 5) names its skin row in Param2; using it wears the skin.</summary>
public partial class CategoryManager
{
    public const int SkinItemUse = 5;

    public bool TryGetSkinItemInfo(int roleId, int skinId, out DataItem skinItem)
    {
        var skin = TableManager.Instance.Tables.SkinCfg.Get(skinId, roleId);
        skinItem = skin == null ? null
            : TableManager.Instance.Tables.Item.DataList.Find(i => i.Param1 == SkinItemUse && i.Param2 == skin.ID);
        return skinItem != null;
    }

    /// <summary>The default skin (1) is every character's; another is owned while its item is held.</summary>
    public bool HasCharacterSkin(int roleId, int skinId) =>
        skinId == 1 || (TryGetSkinItemInfo(roleId, skinId, out var item) && GetItemCount(item.ID) > 0);
}
