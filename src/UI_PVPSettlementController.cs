/*
 * Declares the PVP settlement window's view fields, which the binder assigns in OnInit: a raw
 * image for characters, score and rank texts that each have current and change values, a rewards
 * text and a close button.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_PVPSettlement window: the fields its binder fills.</summary>
public class UI_PVPSettlementController : UIWindow
{
    public Image Image_BottomDark;
    public RawImage RawImage_Characters;
    public Image Image_BG;
    public TMP_Text Text_Settlement;
    public Image Image_BlueBar;
    public TMP_Text Text_Score;
    public TMP_Text Text_ScoreCurrent;
    public TMP_Text Text_ScoreChange;
    public TMP_Text Text_Rank;
    public TMP_Text Text_RankCurrent;
    public TMP_Text Text_RankChange;
    public TMP_Text Text_Rewards;
    public Image Image_DownShadow;
    public Button Button_Close;

    protected override void OnInit()
    {
        UI_PVPSettlementBinder.GetComponents(this);
    }
}
