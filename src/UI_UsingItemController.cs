using System;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_UsingItem window: the fields its binder fills.</summary>
public class UI_UsingItemController : UIWindow
{
    public Image Image_MiddleBg_Normal;
    public Image Image_ItemIcon_Normal;
    public TMP_Text Text_have_Normal;
    public TMP_Text Text_ItemIntroduce_Normal;
    public TMP_Text Text_ItemType_Normal;
    public Image Image_UseNumBg_Normal;
    public Button Button_Decrease_Normal;
    public Image Image_Decrease_Normal;
    public Button Button_Add_Normal;
    public Image Image_Add_Normal;
    public TMP_Text Text_Num_Normal;
    public Button Button_Zero_Normal;
    public TMP_Text Text_Zero_Normal;
    public Button Button_Max_Normal;
    public TMP_Text Text_Max_Normal;
    public Button Button_Use_Normal;
    public TMP_Text Text_ItemName_Normal;
    public Button Button_Source_Normal;
    public Button Button_Close_Normal;
    public Button Button_Close;
    public TMP_Text Text_ItemName_Source;
    public Button Button_Source;
    public Image Image_MiddleBg_source;
    public Image Image_ItemIcon_Source;
    public TMP_Text Text_have;
    public TMP_Text Text_ItemIntroduce;
    public TMP_Text Text_ItemType;
    public Image Image_UseNumBg_source;
    public Button Button_Decrease;
    public Image Image_Decrease;
    public Button Button_Add;
    public Image Image_Add;
    public Image Image_NumBg;
    public TMP_Text Text_Num_Source;
    public Button Button_Zero;
    public TMP_Text Text_Zero;
    public Button Button_Max;
    public TMP_Text Text_Max;
    public Button Button_Use;
    public PhxhSDK.RecycleView ScrollView_Source;
    public Image Image_Bg;
    public TMP_Text Text_Left;
    public TMP_Text Text_Right;
    public Button Button_Go;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    public Button Button_ExchangeNormal;
    public Button Button_ExchangeSource;

    public class OpenData
    {
        public int ItemID;
        public Action JumpCloseCallback;
        public bool IsShowDetail, IsShowUseButton;
    }

    public static UniTask<UIWindow> Open(int itemID, Action jumpCloseCallback, bool isShowDetail = false, bool isShowUseButton = true) =>
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_UsingItem,
            new OpenData { ItemID = itemID, JumpCloseCallback = jumpCloseCallback, IsShowDetail = isShowDetail, IsShowUseButton = isShowUseButton });

    /// <summary>The detail page (with the item's sources) or the plain page, with or without the use button.</summary>
    protected override void OnShow(object data = null)
    {
        if (!(data is OpenData open)) return;
        FindObj("MainNode/SourceNode")?.SetActive(open.IsShowDetail);
        FindObj("MainNode/NormalNode")?.SetActive(!open.IsShowDetail);
        Button_Use.gameObject.SetActive(open.IsShowUseButton);
        Button_Use_Normal.gameObject.SetActive(open.IsShowUseButton);
    }

    protected override void OnInit()
    {
        UI_UsingItemBinder.GetComponents(this);
    }
}
