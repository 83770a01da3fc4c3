/*
 * Fills a UI_LevelTransitionController's fields with components from three parallel groups named
 * Image_Success, Image_Failed and Image_Start. Each group is bound the same way: the root Image, a
 * child Image and a child TMP_Text. The lookups go through the controller's GetComponent<T>(path).
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LevelTransitionBinder
{
    public static void GetComponents(UI_LevelTransitionController window)
    {
        // Each group's child paths begin with the group's own name, so renaming a group root means
        // changing all three of its lines.
        window.Image_Success = window.GetComponent<Image>("Image_Success");
        window.Image_TextSuccess = window.GetComponent<Image>("Image_Success/Image_TextSuccess");
        window.Text_Success = window.GetComponent<TMP_Text>("Image_Success/Text_Success");
        window.Image_Failed = window.GetComponent<Image>("Image_Failed");
        window.Image_TextFailed = window.GetComponent<Image>("Image_Failed/Image_TextFailed");
        window.Text_Failed = window.GetComponent<TMP_Text>("Image_Failed/Text_Failed");
        window.Image_Start = window.GetComponent<Image>("Image_Start");
        window.Image_TextStart = window.GetComponent<Image>("Image_Start/Image_TextStart");
        window.Text_Start = window.GetComponent<TMP_Text>("Image_Start/Text_Start");
    }
}
