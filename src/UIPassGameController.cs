/*
 * Holds the UIPassGame window's widget references. These are the win banner, level and fight-time
 * texts, clock, character id and level, experience images and texts, and gained experience
 * readouts. UIPassGameBinder assigns them when OnInit runs, and the class has no other behaviour.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UIPassGame window: the fields its binder fills.</summary>
public class UIPassGameController : UIWindow
{
    public Image Image_WinBG;
    public Image Image_PosterLu;
    public Image Image_TextRect;
    public TMP_Text Text_Win;
    public Image Image_BlueBar;
    public TMP_Text Text_LevelNum;
    public TMP_Text Text_FightTime;
    public Image Image_Clock;
    public TMP_Text Text_Time;
    public TMP_Text Text_CharacterID;
    public TMP_Text Text_CharacterLV;
    /// <summary>
    /// The empty and full experience images are separate fields.
    /// </summary>
    public Image Image_EXEmpty;
    public Image Image_EXFull;
    public TMP_Text Text_EX;
    public TMP_Text Text_LVUp;
    public TMP_Text Text_Target;
    public Image Image_DownShadow;
    public TMP_Text Text_GeneralEX;
    public Image Image_ELogo;
    public TMP_Text Text_EXPHave;
    public TMP_Text Text_EXPGet;

    protected override void OnInit()
    {
        // Binding must finish before any other code reads these fields.
        UIPassGameBinder.GetComponents(this);
    }
}
