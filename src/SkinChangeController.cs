using System;
using System.Collections.Generic;
using cfg;
using Cysharp.Threading.Tasks;
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>What the skin window shows: a character's wardrobe, or one skin as a preview.</summary>
public class SkinChangeRequest
{
    public SkinDisplayMode Mode;
    public int CharacterID;
    public CharacterDataInfo CharacterData;
    public int PreviewSkinId;
    public E_UIOriginator Originator;
}

/// <summary>The skin window (view of SkinChangeMvcController): the skin list, the poster, and the wear/buy buttons.</summary>
public class SkinChangeController : UIWindow
{
    public Button Button_ShowAllPic, Button_back, Button_Home, Button_Wear, Button_Wear2, Button_Notunlocked, Button_Buy, Button_CannotBuy;
    public Image Image_Poster;
    public TMP_Text Text_SkinName, Text_Title;
    public GameObject Node_Info;
    public PinchZoom PinchZoom;
    public SkinScrollView skinScrollView;
    public readonly ImageFader fader = new ImageFader();
    public bool isShowPosterPic;
    /// <summary>The skin the character's model wears in the window (no 3D: the skin id).</summary>
    public int ModelSkinId { get; private set; }

    private readonly SkinChangeModel model = new SkinChangeModel();
    private SkinChangeMvcController mvc;

    public static UniTask<UIWindow> Open(SkinChangeRequest request) =>
        UIManager.Instance.CreateAndOpenWindow(UINameConst.SkinChange, request);

    public cfg.CharacterCfg.DataCharacterSkin CurrentSkinCfg =>
        model.characterSkinList?.Find(s => s.SkinID == model.curSelectSkinId);

    protected override void OnInit()
    {
        Button_ShowAllPic = GetComponent<Button>("Button_ShowAllPic");
        Button_back = GetComponent<Button>("Button_Back/Button_back");
        Button_Home = GetComponent<Button>("Button_Back/Button_Home");
        Button_Wear = GetComponent<Button>("Node_Info/Button_Wear");
        Button_Wear2 = GetComponent<Button>("Button_Wear2");
        Button_Notunlocked = GetComponent<Button>("Node_Info/Button_Notunlocked");
        Button_Buy = GetComponent<Button>("Node_Info/Button_Buy");
        Button_CannotBuy = GetComponent<Button>("Node_Info/Button_CannotBuy");
        Text_SkinName = GetComponent<TMP_Text>("Node_Info/Text_SkinName");
        Text_Title = GetComponent<TMP_Text>("Text_Title");
        Node_Info = FindObj("Node_Info");
        Image_Poster = GetComponent<Image>("Image_Poster");
        PinchZoom = Image_Poster.gameObject.GetComponent<PinchZoom>() ?? Image_Poster.gameObject.AddComponent<PinchZoom>();
        skinScrollView = new SkinScrollView(GetComponent<PhxhSDK.PhxhScrollView>("ScrollView_Skin"),
            GetComponent<RectTransform>("SkinItem"), GetComponent<RectTransform>("SkinItemFull"));
        mvc = new SkinChangeMvcController(this, model);
        mvc.Init();
        skinScrollView.Bind(() => model.characterSkinList?.Count ?? 0, mvc.RefreshSkinItem);
    }

    protected override void OnShow(object data = null)
    {
        if (data is SkinChangeRequest request) mvc.InitializeFromRequest(request, request.Originator);
    }

    protected override void OnRelease() => mvc?.Dispose();

    public void SetupUIForMode()
    {
        Text_Title.text = CommonUtils.GetLocalizeText(model.currentMode == SkinDisplayMode.Wardrobe ? "Skin_Wardrobe" : "Skin_Preview");
        skinScrollView.SetCellCount(model.characterSkinList.Count);
    }

    /// <summary>The selected skin's name and the one button its state allows: wear an owned skin,
    /// buy one whose item is held (can't buy when not), else how it is got. A preview has none.</summary>
    public void SetSkinInfoAndButton()
    {
        var skin = CurrentSkinCfg;
        Text_SkinName.text = skin == null ? string.Empty : CommonUtils.GetSkinName(skin);
        bool wardrobe = model.currentMode == SkinDisplayMode.Wardrobe && skin != null;
        bool owned = wardrobe && CategoryManager.Instance.HasCharacterSkin(model.characterID, skin.SkinID);
        bool buyable = wardrobe && !owned && skin.ItemID > 0;
        bool canPay = buyable && CategoryManager.Instance.GetItemCount(skin.ItemID) >= 1;
        Button_Wear.gameObject.SetActive(owned && !isShowPosterPic);
        Button_Wear2.gameObject.SetActive(owned && isShowPosterPic);
        Button_Buy.gameObject.SetActive(canPay);
        Button_CannotBuy.gameObject.SetActive(buyable && !canPay);
        Button_Notunlocked.gameObject.SetActive(wardrobe && !owned && !buyable);
    }

    public void SetPosterSkinPic() =>
        Image_Poster.sprite = AssetManager.Instance.GetPreLoadResult<Sprite>(CommonUtils.GetCharacterPicPath(
            model.characterID, CommonUtils.ECharacterPicPathType.Poster, model.curSelectSkinId));

    /// <summary>The whole poster (draggable) or the skin info.</summary>
    public void ShowAllPic(bool show)
    {
        isShowPosterPic = show;
        PinchZoom.enabled = show;
        Node_Info.SetActive(!show);
        Button_Wear2.gameObject.SetActive(false);
    }

    public void ModelNodeInit() => ModelSkinId = model.curSelectSkinId;
}

/// <summary>Reports a drag on the poster: its start, each move and its end.</summary>
public class PinchZoom : DragForUI, IDragHandler
{
    public event Action<PointerEventData> OnDraging;
    public void OnDrag(PointerEventData eventData) => OnDraging?.Invoke(eventData);
}

/// <summary>Fades an image to an alpha (at once: no tween here), then calls back.</summary>
public class ImageFader
{
    public void DoFade(Graphic graphic, float alpha, float duration, Action onComplete = null)
    {
        var c = graphic.color;
        graphic.color = new Color(c.r, c.g, c.b, alpha);
        onComplete?.Invoke();
    }
}

/// <summary>The skin list: a padding cell, one cell per skin (the selected one full size), a padding cell.</summary>
public class SkinScrollView : IPanelScrollView
{
    public SkinScrollView(PhxhSDK.PhxhScrollView scroll, RectTransform item, RectTransform itemFull)
    {
        SetScrollRect(scroll);
        SetItemRectTrans(item, itemFull);
    }

    public void Bind(Func<int> skinCount, Action<int, RectTransform> update)
    {
        SetItemCountFunc(() => skinCount() + 2);
        SetItemSizeFunc(GetItemSizeFromList);
        SetUpdateFunc(update);
    }

    /// <summary>One cell (size and place) per skin, in list order.</summary>
    public void SetCellCount(int n)
    {
        while (_itemCells.Count < n)
            _itemCells.Add(new GameObject("Cell", typeof(RectTransform)).AddComponent<UIScrollViewItemCell>());
    }

    public Vector2 SkinItemSize(int skinId, int selectSkinId) =>
        (skinId == selectSkinId ? ItemFullRectTrans : ItemRectTrans).rect.size;

    /// <summary>Scroll index i shows skin cell i-1; the padding cells are unselected size.</summary>
    public Vector2 GetItemSizeFromList(int index) =>
        index >= 1 && index <= _itemCells.Count ? _itemCells[index - 1].size : ItemRectTrans.rect.size;
}
