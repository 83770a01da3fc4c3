/*
 * Holds the level-up window's view references, which the binder fills in OnInit. They form two
 * before-and-after rows, one for points and one for command points, each an old text, an arrow and
 * a new text.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LevelUpParticleWindow window: the fields its binder fills.</summary>
public class UI_LevelUpParticleWindowController : UIWindow
{
    public TMP_Text Text_PointUp;
    public TMP_Text Text_LastPoint;
    public Image Image_Arrow;
    public TMP_Text Text_NewPoint;
    public TMP_Text Text_CommanderPointUp;
    public TMP_Text Text_LastCommandPoint;
    public Image Image_Arrow2;
    public TMP_Text Text_NewCommandPoint;

    protected override void OnInit()
    {
        UI_LevelUpParticleWindowBinder.GetComponents(this);
    }
}
