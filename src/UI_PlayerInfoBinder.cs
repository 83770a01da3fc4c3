// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_PlayerInfoBinder
{
    /// <summary>
    /// Assigns forty-four controller fields, one path lookup each, using the same back and home
    /// button layout as the shop window.
    /// </summary>
    public static void GetComponents(UI_PlayerInfoController window)
    {
        window.Image_Bg = window.GetComponent<Image>("Image_Bg");
		window.Image_DarkTop = window.GetComponent<Image>("Image_DarkTop");
		window.Image_DarkBottom = window.GetComponent<Image>("Image_DarkBottom");
		window.Image_DarkLeft = window.GetComponent<Image>("Image_DarkLeft");
		window.Image_DarkRight = window.GetComponent<Image>("Image_DarkRight");
		window.Image_BgItem = window.GetComponent<Image>("Image_BgItem");
		// The back and home buttons share the Button_Back/Pivot parent; the path keeps the node's
		// lowercase spelling Button_back.
		window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
		window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
		window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
		window.Image_InfoBg = window.GetComponent<Image>("Image_InfoBg");
		window.Image_HeadPic = window.GetComponent<Image>("Image_InfoBg/Image_HeadPic");
		// Same path as Image_HeadPic: one node carries both the Image and the Button, so both
		// lookups expect their own type on that node.
		window.Button_HeadPic = window.GetComponent<Button>("Image_InfoBg/Image_HeadPic");
		window.Image_Head = window.GetComponent<Image>("Image_InfoBg/Image_Head");
		// Level, experience ring and player name texts all hang under Image_Head, so moving that
		// node changes all three paths.
		window.Text_Level = window.GetComponent<TMP_Text>("Image_InfoBg/Image_Head/Text_Level");
		window.Image_ExpCircle = window.GetComponent<Image>("Image_InfoBg/Image_Head/Image_ExpCircle");
		window.Text_PlayerName = window.GetComponent<TMP_Text>("Image_InfoBg/Image_Head/Text_PlayerName");
		window.Button_EditName = window.GetComponent<Button>("Image_InfoBg/Button_EditName");
		window.Image_UidBg = window.GetComponent<Image>("Image_InfoBg/Image_UidBg");
		window.Image_UidBg1 = window.GetComponent<Image>("Image_InfoBg/Image_UidBg/Image_UidBg1");
		// Text_Uid is a direct child of Image_InfoBg, while Text_UserIdText below sits inside
		// Image_UidBg.
		window.Text_Uid = window.GetComponent<TMP_Text>("Image_InfoBg/Text_Uid");
		window.Text_UserIdText = window.GetComponent<TMP_Text>("Image_InfoBg/Image_UidBg/Text_UserIdText");
		window.Button_ImageChangeGame = window.GetComponent<Button>("Image_InfoBg/Button_ImageChangeGame");
		window.Button_BindAccount = window.GetComponent<Button>("Image_InfoBg/Button_BindAccount");
		// Text_BirthdayCh and Text_Birthday are separate sibling texts, and the birthday edit
		// button is a third sibling beside them.
		window.Text_BirthdayCh = window.GetComponent<TMP_Text>("Image_InfoBg/Text_BirthdayCh");
		window.Text_Birthday = window.GetComponent<TMP_Text>("Image_InfoBg/Text_Birthday");
		window.Button_EditBirthday = window.GetComponent<Button>("Image_InfoBg/Button_EditBirthday");
		window.Text_Sign = window.GetComponent<TMP_Text>("Image_InfoBg/Text_Sign");
		window.Button_EditIntroduction = window.GetComponent<Button>("Image_InfoBg/Button_EditIntroduction");
		window.Text_Desc = window.GetComponent<TMP_Text>("Image_InfoBg/Text_Desc");
		// Medal slots are bound one by one, indices 0 to 4 in the UI_Medal_up row, then the same
		// five indices in UI_Medal_down; an extra slot needs a new field and a new line for each
		// row.
		window.Image_Medal0_up = window.GetComponent<Image>("Image_InfoBg/UI_Medal_up/Image_Medal0_up");
		window.Image_Medal1_up = window.GetComponent<Image>("Image_InfoBg/UI_Medal_up/Image_Medal1_up");
		window.Image_Medal2_up = window.GetComponent<Image>("Image_InfoBg/UI_Medal_up/Image_Medal2_up");
		window.Image_Medal3_up = window.GetComponent<Image>("Image_InfoBg/UI_Medal_up/Image_Medal3_up");
		window.Image_Medal4_up = window.GetComponent<Image>("Image_InfoBg/UI_Medal_up/Image_Medal4_up");
		window.Image_Medal0_down = window.GetComponent<Image>("Image_InfoBg/UI_Medal_down/Image_Medal0_down");
		window.Image_Medal1_down = window.GetComponent<Image>("Image_InfoBg/UI_Medal_down/Image_Medal1_down");
		window.Image_Medal2_down = window.GetComponent<Image>("Image_InfoBg/UI_Medal_down/Image_Medal2_down");
		window.Image_Medal3_down = window.GetComponent<Image>("Image_InfoBg/UI_Medal_down/Image_Medal3_down");
		window.Image_Medal4_down = window.GetComponent<Image>("Image_InfoBg/UI_Medal_down/Image_Medal4_down");
		window.Button_EditMedal = window.GetComponent<Button>("Image_InfoBg/Button_EditMedal");
		// The black bars are root-level nodes, siblings of Image_InfoBg rather than its children.
		window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
		window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
		// The copy-ID button is a child of Image_InfoBg even though it is bound after the
		// root-level bars.
		window.Button_CopyId = window.GetComponent<Button>("Image_InfoBg/Button_CopyId");
		// The field name differs from the node: Text_Wear is read from the node Text_Num under
		// ImageWearBg.
		window.Text_Wear = window.GetComponent<TMP_Text>("Image_InfoBg/ImageWearBg/Text_Num");
    }
}
