using UnityEngine.UI;

/// <summary>
/// Fills the air tip: the text sits in a background that the tip moves to an anchor.
/// </summary>
public class UIAirViewBinder
{
    public static void GetComponents(UIAirViewController window)
    {
        window.Text_Content = window.GetComponent<TMPro.TMP_Text>("Bg/Text_Content");
    }
}
