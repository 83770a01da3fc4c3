/*
 * Holds the UI_FavorCharacter window's widgets, including three tab toggles and four scroll views,
 * as public fields. UI_FavorCharacterBinder fills them in OnInit, and the class adds no behaviour.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_FavorCharacter window: the fields its binder fills.</summary>
public class UI_FavorCharacterController : UIWindow
{
    public Image Image_Poster;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image img_flag;
    public Image Image_Profession_Logo;
    public TMP_Text Text_CharacterName;
    public TMP_Text Text_CharacterRegion;
    public TMP_Text Text_CharacterNickName;
    public Button Button_Cloth;
    public Button Button_Look;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    public Toggle Toggle_Tab0;
    public TMP_Text Text_Tab0;
    public Toggle Toggle_Tab1;
    public TMP_Text Text_Tab1;
    public Toggle Toggle_Tab2;
    public TMP_Text Text_Tab2;
    /// <summary>
    /// The scroll fields use two types: ScrollView_Attri and ScrollView_Personal are RecycleView,
    /// while ScrollView_Info and ScrollView_Word are PhxhScrollViewEx, so code using them must use
    /// the API of the matching type.
    /// </summary>
    public PhxhSDK.RecycleView ScrollView_Attri;
    public TMP_Text Text_BasicInfo;
    public TMP_Text Text_Attri;
    public TMP_Text Text_AttriNum;
    public TMP_Text Text_AttriDesc;
    public PhxhSDK.PhxhScrollViewEx ScrollView_Info;
    public TMP_Text Text_UnLock;
    public PhxhSDK.PhxhScrollViewEx ScrollView_Word;
    public TMP_Text Text_Content;
    public PhxhSDK.RecycleView ScrollView_Personal;
    public Image Image_Region;

    protected override void OnInit()
    {
        GameLogic.UI_FavorCharacterBinder.GetComponents(this);
    }
}
