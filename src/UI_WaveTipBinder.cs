/*
 * Binds the controller's one field, Text_Wave, to the text found at the Image_Success/Text_Success
 * path.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WaveTipBinder
{
    public static void GetComponents(UI_WaveTipController window)
    {
        window.Text_Wave = window.GetComponent<TMPro.TMP_Text>("Image_Success/Text_Success");
    }
}
