/*
 * Fills a UI_MemberOperationPanelController's fields with components under an Image_BG root,
 * through the controller's GetComponent<T>(path). The paths come from a TickOut group with a
 * description text, a SettingJob group with name, job and description texts, and three buttons
 * directly under Image_BG: close, cancel and confirm.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_MemberOperationPanelBinder
{
    public static void GetComponents(UI_MemberOperationPanelController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Text_Desc = window.GetComponent<TMP_Text>("Image_BG/TickOut/Text_Desc");
        // Image_Bg, under SettingJob, and Image_BG above differ only in case, so they are separate
        // fields bound to different objects.
        window.Image_Bg = window.GetComponent<Image>("Image_BG/SettingJob/Image_Bg");
        window.Text_MemberName = window.GetComponent<TMP_Text>("Image_BG/SettingJob/Text_MemberName");
        window.Text_CurrentJob = window.GetComponent<TMP_Text>("Image_BG/SettingJob/Text_CurrentJob");
        window.Text_ChangeJob = window.GetComponent<TMP_Text>("Image_BG/SettingJob/Text_ChangeJob");
        window.Text_Description = window.GetComponent<TMP_Text>("Image_BG/SettingJob/Text_Description");
        window.Button_Close = window.GetComponent<Button>("Image_BG/Button_Close");
        window.Button_Cancel = window.GetComponent<Button>("Image_BG/Button_Cancel");
        window.Button_Confirm = window.GetComponent<Button>("Image_BG/Button_Confirm");
    }
}
