/*
 * Assigns each field of the level-up window from a slash-separated path under the window. All the
 * paths start at Image_Bg. The title and new level sit directly under it, two point rows sit under
 * Info, and three reward texts sit under Reward.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>Fills the player level-up panel's fields from its view.</summary>
public class UI_PlayerLevelUpInfoBinder
{
    /// <summary>
    /// Writes every field it lists and reads none, so it must run before any code that uses these
    /// fields.
    /// </summary>
    public static void GetComponents(UI_PlayerLevelUpInfoController window)
    {
        window.Image_Bg = window.GetComponent<Image>("Image_Bg");
        window.Button_Close = window.GetComponent<Button>("Image_Bg/Button_Close");
        window.Text_Title = window.GetComponent<TMP_Text>("Image_Bg/Text_Title");
        window.Text_NewLevel = window.GetComponent<TMP_Text>("Image_Bg/Text_NewLevel");
        // PintInfo and PintInfo1 are the node names as they stand; if a node is renamed in the
        // view, these strings must change too.
        window.Text_PointUp = window.GetComponent<TMP_Text>("Image_Bg/Info/PintInfo/Text_PointUp");
        window.Text_LastPoint = window.GetComponent<TMP_Text>("Image_Bg/Info/PintInfo/Text_LastPoint");
        window.Image_Arrow = window.GetComponent<Image>("Image_Bg/Info/PintInfo/Image_Arrow");
        window.Text_NewPoint = window.GetComponent<TMP_Text>("Image_Bg/Info/PintInfo/Text_NewPoint");
        window.Text_CommanderPointUp = window.GetComponent<TMP_Text>("Image_Bg/Info/PintInfo1/Text_CommanderPointUp");
        window.Text_LastCommandPoint = window.GetComponent<TMP_Text>("Image_Bg/Info/PintInfo1/Text_LastCommandPoint");
        window.Image_Arrow2 = window.GetComponent<Image>("Image_Bg/Info/PintInfo1/Image_Arrow2");
        window.Text_NewCommandPoint = window.GetComponent<TMP_Text>("Image_Bg/Info/PintInfo1/Text_NewCommandPoint");
        // The reward line uses three separate texts under Reward: the words before the point
        // value, the point value itself and the words after it.
        window.Text_FirstWords = window.GetComponent<TMP_Text>("Image_Bg/Reward/Text_FirstWords");
        window.Text_RewardPoint = window.GetComponent<TMP_Text>("Image_Bg/Reward/Text_RewardPoint");
        window.Text_LastWords = window.GetComponent<TMP_Text>("Image_Bg/Reward/Text_LastWords");
    }
}
