using UnityEngine;
using UnityEngine.UI;

/// <summary>What a character head shows: the character (its CharacterAttri id) and whether its background shows.</summary>
public class UIHeadInfo
{
    public uint CharacterId;
    public bool IsShowBg = true;
    public bool IsShowName = true, IsShowRarity = true, IsShowPro;
    /// <summary>Called with the head's click param when the head is tapped.</summary>
    public System.Action<int> ClickCb;

    public UIHeadInfo(uint characterId) => CharacterId = characterId;
}

/// <summary>A character head in a view (the node the head logic fills).</summary>
public class UIHeadItemNode : MonoBehaviour { }

/// <summary>Fills a head node: the character's head picture (Icon) and its background (Bg).</summary>
public class UIHeadItemNodeLogic : MonoBehaviour
{
    Image _icon;
    GameObject _bg;
    UIHeadInfo _info;
    int _clickParam;
    public Button buttonHead;
    public ButtonUpDrag buttonUpDrag;

    /// <summary>Finds the nodes; the head's own button calls the info's ClickCb with the click param, a drag up from it starts its drag hooks.</summary>
    public void Init()
    {
        GetComponents();
        if (buttonHead != null) return;
        buttonHead = gameObject.GetComponentOrAdd<Button>();
        buttonUpDrag = gameObject.GetComponentOrAdd<ButtonUpDrag>();
        buttonHead.onClick.AddListener(() => _info?.ClickCb?.Invoke(_clickParam));
    }

    public void SetClickCbParam(int param) => _clickParam = param;

    public void Refresh(bool force) => Refresh();

    public void GetComponents()
    {
        _icon = CommonUtils.GetComponent<Image>(gameObject, "Icon");
        _bg = CommonUtils.GetGameObject(gameObject, "Bg");
    }

    public void SetData(UIHeadInfo info) => _info = info;

    public void Refresh()
    {
        if (_bg) _bg.SetActive(_info.IsShowBg);
        if (_icon) AssetManager.Instance.LoadAssetAsync<Sprite>(CommonUtils.GetDefaultHeadPathByUid(_info.CharacterId), s => _icon.sprite = s).Forget();
    }
}

public partial class CommonUtils
{
    /// <summary>The character a character item gives (Param1 of its row, as a skin item's row names its role).</summary>
    public static int GetItemCharacterCfgId(int itemId) => TableManager.Instance.Tables.Item.GetOrDefault(itemId)?.Param1 ?? 0;
}
