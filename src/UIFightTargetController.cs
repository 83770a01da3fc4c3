/*
 * Holds the UIFightTarget window's icon, progress bars, unit counters, timer and target text.
 * UIFightTargetBinder assigns them when OnInit runs, and the class has no behaviour beyond that
 * binding.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UIFightTarget window: the fields its binder fills.</summary>
public class UIFightTargetController : UIWindow
{
    public Image Image_IconBg;
    public Image Image_Icon;
    public Image Image_ProgressBg;
    public Image Image_ProgressBar;
    public Image Image_ProgressBar2;
    public Image Image_Character;
    public TMP_Text Text_CharacterConut;
    public Image Image_Vehicle;
    public TMP_Text Text_VehicleConut;
    public Image Image_TimeClock;
    public TMP_Text Text_Time;
    public Image Image_TargetBg;
    public TMP_Text Text_Target;

    protected override void OnInit()
    {
        // Fields read before this call returns are not yet bound.
        UIFightTargetBinder.GetComponents(this);
    }
}
