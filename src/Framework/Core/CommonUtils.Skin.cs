using System.Collections.Generic;
using cfg;

public partial class CommonUtils
{
    /// <summary>The character's skins in table order.</summary>
    public static List<cfg.CharacterCfg.DataCharacterSkin> GetCharacterSkinCfgList(int roleId) =>
        TableManager.Instance.Tables.SkinCfg.DataList.FindAll(s => s.RoleID == roleId);

    public static string GetSkinName(cfg.CharacterCfg.DataCharacterSkin skin) => GetLocalizeText(skin.NameLocal);

    public static string GetSkinAcquireCondition(cfg.CharacterCfg.DataCharacterSkin skin) => GetLocalizeText(skin.AcquireLocal);

    /// <summary>The item's icon inside a text (TMP sprite tag named after the item id).</summary>
    public static string GetItemEmojiRichText(int itemId) => $"<sprite name=\"{itemId}\">";

    /// <summary>The camp is no scene of its own here: home is the main screen.</summary>
    public static void HomeToCamp() => HomeToMain();
}
