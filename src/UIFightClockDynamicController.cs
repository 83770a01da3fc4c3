/*
 * Holds the UIFightClockDynamic window's clock images, status text and ruler images.
 * UIFightClockDynamicBinder assigns them in OnInit, and the window adds no behaviour.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UIFightClockDynamic window: the fields its binder fills.</summary>
public class UIFightClockDynamicController : UIWindow
{
    public Image Image_Battle_ClockBG;
    public Image Image_ClockPause;
    public Image Image_ClockNum0;
    public Image Image_ClockNum1;
    public Image Image_ClockNum2;
    public Image Image_ClockNum3;
    public TMP_Text Text_FightStatus;
    public Image Image_Ruler_MM;
    public Image Image_Ruler_SS;

    /// <summary>
    /// The fields are bound only here, so they are usable only after initialisation.
    /// </summary>
    protected override void OnInit()
    {
        UIFightClockDynamicBinder.GetComponents(this);
    }
}
