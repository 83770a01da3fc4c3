using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>An item slot: the item's icon and its count.</summary>
public class GenericItem
{
    readonly Image _icon;
    readonly TMP_Text _count;

    public GenericItem(GameObject root)
    {
        _icon = CommonUtils.GetComponent<Image>(root, "Image_Icon");
        _count = CommonUtils.GetComponent<TMP_Text>(root, "Text_Count");
    }

    public async void SetInfo(uint id, uint count)
    {
        if (_count != null) _count.text = count.ToString();
        if (_icon != null) _icon.sprite = await AssetManager.Instance.LoadAssetAsync<Sprite>($"Assets/Art_Out/UI/Texture/Icon/Item/{id}.png");
    }
}
