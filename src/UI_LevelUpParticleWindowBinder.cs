/*
 * Fills a UI_LevelUpParticleWindowController's fields with texts and arrow images from two groups
 * under Info, PintInfo1 and PintInfo2. Each group binds a heading text, an old-value text, an
 * arrow Image and a new-value text, in that order, through the controller's GetComponent<T>(path).
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LevelUpParticleWindowBinder
{
    public static void GetComponents(UI_LevelUpParticleWindowController window)
    {
        window.Text_PointUp = window.GetComponent<TMP_Text>("Info/PintInfo1/Text_PointUp");
        window.Text_LastPoint = window.GetComponent<TMP_Text>("Info/PintInfo1/Text_LastPoint");
        window.Image_Arrow = window.GetComponent<Image>("Info/PintInfo1/Image_Arrow");
        window.Text_NewPoint = window.GetComponent<TMP_Text>("Info/PintInfo1/Text_NewPoint");
        // The second group uses its own field names, including Image_Arrow2, so its references do
        // not clash with those of PintInfo1.
        window.Text_CommanderPointUp = window.GetComponent<TMP_Text>("Info/PintInfo2/Text_CommanderPointUp");
        window.Text_LastCommandPoint = window.GetComponent<TMP_Text>("Info/PintInfo2/Text_LastCommandPoint");
        window.Image_Arrow2 = window.GetComponent<Image>("Info/PintInfo2/Image_Arrow2");
        window.Text_NewCommandPoint = window.GetComponent<TMP_Text>("Info/PintInfo2/Text_NewCommandPoint");
    }
}
