using UnityEngine;

/// <summary>The helpers the item, shop and pay windows call.</summary>
public partial class CommonUtils
{
    static Texture2D _screenTexture;

    /// <summary>Keeps an image of the screen for a popup's blurred background (a blank texture here: nothing is drawn).</summary>
    public static void CaptureScreenshot(bool blur = false) => _screenTexture = new Texture2D();

    public static Texture2D GetScreenTexture2D() => _screenTexture ??= new Texture2D();

    /// <summary>The icon path of an item, from its row in the Item table.</summary>
    public static string GetItemPath(int itemId) => TableManager.Instance.Tables.Item.GetOrDefault(itemId)?.IconPath ?? "";

    public static string GetItemName(int itemId) => GetLocalizeText(TableManager.Instance.Tables.Item.GetOrDefault(itemId)?.NameLocal ?? itemId.ToString());

    /// <summary>Localised text keyed by a prefix and an id, e.g. "FunctionLockName_3".</summary>
    public static string GetLocalizeText(E_LocalizePrefix prefix, int id) => GetLocalizeText($"{prefix}_{id}");

    public static void ShowMessageTips(string text) => UITipsManager.ShowTips(text, EShowTipType.Error);

    public static void DestoryAllChildGameObject(GameObject parent)
    {
        if (parent == null) return;
        for (int i = parent.transform.childCount - 1; i >= 0; i--) Object.Destroy(parent.transform.GetChild(i).gameObject);
    }
}

namespace Gameplay
{
    /// <summary>The same helpers under the Gameplay spelling.</summary>
    public class CommonUtils : global::CommonUtils { }
}

public partial class CommonUtils
{
    public static void BindButton(UnityEngine.UI.Button button, System.Action onClick, bool playSound)
    {
        if (button == null) return;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (playSound) RenterelSDK.AudioManager.Instance.PlayAudio("SE_ui_common_click");
            onClick?.Invoke();
        });
    }

    /// <summary>The head icon of a character's default look (its row in CharacterAttri).</summary>
    public static string GetDefaultHeadPathByUid(uint characterId) => TableManager.Instance.Tables.CharacterAttri.GetOrDefault((int)characterId)?.HeadPath ?? "";

    public static string GetCharacterName(int roleId) => GetLocalizeText(TableManager.Instance.Tables.CharacterAttri.GetOrDefault(roleId)?.NameLocal ?? roleId.ToString());
}

/// <summary>Localised strings by key (the Localize table).</summary>
public partial class StringManager : Singlenton<StringManager>
{
    public string GetTextByKey(string key) => CommonUtils.GetLocalizeText(key);
}

/// <summary>An item's icon placed under a node.</summary>
public class ItemObj : MonoBehaviour
{
    public static async Cysharp.Threading.Tasks.UniTask<ItemObj> InitItemObjFromPrefab(int itemId, GameObject parent)
    {
        var go = new GameObject("ItemObj", typeof(RectTransform), typeof(UnityEngine.UI.Image));
        go.transform.SetParent(parent.transform, false);
        var item = go.AddComponent<ItemObj>();
        go.GetComponent<UnityEngine.UI.Image>().sprite = await AssetManager.Instance.LoadAssetAsync<Sprite>(CommonUtils.GetItemPath(itemId));
        return item;
    }
}

namespace Framework
{
    /// <summary>The spelling some windows use: its tables are the ones the program loads.</summary>
    public class TableManager : global::TableManager { public new cfg.Tables Tables => Instance.Tables; }
}
