/*
 * Holds the story window's widget references, assigned by UIStoryMainBinder when OnInit runs.
 * There are two talk layouts (a bubble and a panel with picture, name and content) and a chapter
 * panel with name and content texts. Control buttons cover interact, log, hide, screen, auto,
 * exit-auto and skip, alongside rotating images and a mask.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UIStoryMain window: the fields its binder fills.</summary>
public class UIStoryMainController : UIWindow
{
    public Image Image_TalkBubble;
    public Image Image_TalkBG01;
    public TMP_Text Text_Talk01;
    public Image Image_TalkBG02;
    public Image Image_TalkPic;
    public TMP_Text Text_Name02;
    public TMP_Text Text_Content02;
    public Button Button_Next;
    public Image Image_ChapterTalkBG;
    public TMP_Text Text_Name;
    public Image Image_WhiteLine;
    public TMP_Text Text_Content;
    public Image Image_one;
    public TMP_Text Text_Title;
    public Button Button_LogClose;
    public Button Button_Interact;
    public Button Button_Log;
    public Button Button_Hide;
    public Button Button_Screen;
    /// <summary>
    /// Auto and ExitAuto are separate buttons, each with its own label.
    /// </summary>
    public Button Button_Auto;
    public Image Image_Auto;
    public TMP_Text Text_Auto;
    public Button Button_ExitAuto;
    public TMP_Text Text_ExitAuto;
    public Button Button_Skip;
    public TMP_Text Text_Skip;
    public Image Image_SpeedRotateNormal;
    public Image Image_RotateRotating;
    public Image Image_mask;

    protected override void OnInit()
    {
        // The class does nothing beyond binding.
        UIStoryMainBinder.GetComponents(this);
    }
}
