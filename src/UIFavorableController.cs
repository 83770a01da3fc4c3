/*
 * Holds the widget references for the UIFavorable window and does nothing else. UIFavorableBinder
 * assigns them when OnInit runs. Other code should read these fields only after initialisation. By
 * then the background, poster, name, star, favorability bar and the voice, plot and secret buttons
 * with their red dots are in place.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UIFavorable window: the fields its binder fills.</summary>
public class UIFavorableController : UIWindow
{
    public Image Image_BG;
    public Image Image_Favorable_BG_Black;
    public Image Image_Poster00;
    public Image Image_BG_Rect;
    public Image Image_Book;
    public Image Image_NameInfo;
    public Image Image_Profession_Logo;
    public TMP_Text Text_CharacterName;
    public TMP_Text Text_Russia;
    public Image Image_Star02;
    public Image Image_Star03;
    public Image Image_Star04;
    public Image Image_Star05;
    public Button Button_Back;
    public Button Button_Home;
    public Image Image_favorability;
    public Image Image_favorabilityBar;
    public TMP_Text Text_favorability;
    public TMP_Text Text_favorability_Value;
    public TMP_Text Text_favorability_RankLevel;
    public Image Image_favorability_Max;
    public Button Button_VoiceRecord;
    public TMP_Text Text_VoiceRecord;
    public Image Image_Voice_RedPot;
    public Button Button_Plot;
    public TMP_Text Text_Plot;
    public Image Image_Plot_RedPot;
    public Button Button_Secret;
    public TMP_Text Text_Secret;
    public Image Image_Secret_RedPot;

    /// <summary>
    /// Binding is the only step here, so any widget setup added to this method must come after the
    /// binder call.
    /// </summary>
    protected override void OnInit()
    {
        UIFavorableBinder.GetComponents(this);
    }
}
