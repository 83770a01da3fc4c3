/*
 * Holds the UI_FavorPanel window's widgets, among them a favor slider, its number texts and a
 * title list, as public fields. UI_FavorPanelBinder fills them in OnInit, and the class adds no
 * behaviour.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_FavorPanel window: the fields its binder fills.</summary>
public class UI_FavorPanelController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_Poster00;
    public Image Image_BG_Rect;
    public Image img_flag;
    public Image Image_Profession_Logo;
    public TMP_Text Text_CharacterName;
    public TMP_Text Text_CharacterRegion;
    public TMP_Text Text_CharacterNickName;
    public Image Image_Favor;
    public TMP_Text Text_Favor;
    public TMP_Text Text_FavorNumber;
    public TMP_Text Text_FavorRankNumber;
    public Slider Slider_Favor;
    public Button Button_Give;
    public Button Button_MemberInfo;
    public PhxhSDK.RecycleView ScrollView_Title;
    public TMP_Text Text_Order;
    public TMP_Text Text_Desc;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        GameLogic.UI_FavorPanelBinder.GetComponents(this);
    }
}
