using cfg;
using cfg.ActorCfg;

/// <summary>Skins as items: a skin row's id is its skin item's (use 5); using it wears the skin, an exchange to it buys it.</summary>
public partial class CategoryManager
{
    public const int SkinItemUse = 5;

    public bool TryGetSkinItemInfo(int roleId, int skinId, out DataItem skinItem)
    {
        var skin = TableManager.Instance.Tables.SkinCfg.Get(skinId, roleId);
        skinItem = skin == null ? null : GetItemData(skin.ID);
        if (skinItem?.Param1 != SkinItemUse) skinItem = null;
        return skinItem != null;
    }

    /// <summary>The default skin (1) is every character's; another is owned while its item is held.</summary>
    public bool HasCharacterSkin(int roleId, int skinId) =>
        skinId == 1 || (TryGetSkinItemInfo(roleId, skinId, out var item) && GetItemCount(item.ID) > 0);
}
