using UnityEngine.UI;

/// <summary>
/// The click shield has no fields; its view blocks clicks.
/// </summary>
public class UIClickSheildBinder
{
    public static void GetComponents(UIClickSheildController window)
    {
    }
}
