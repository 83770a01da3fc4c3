/*
 * Fills the fields of a UI_LegionSettingPanelController with UI components, each looked up by type
 * and by a path through the window's hierarchy. The controller's own GetComponent<T>(path) is
 * called once for each field. Apart from the two black bars, every path starts at CorpsSetting.
 * From there the paths split into the back buttons, a MainLeft branch with the head icon,
 * manifesto and role list, and a MainRight branch with name editing, join settings and tag choice.
 * The assignments do not depend on one another, and the controller has these references only once
 * this call has returned.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LegionSettingPanelBinder
{
    public static void GetComponents(UI_LegionSettingPanelController window)
    {
        // Image_BG here and Image_Bg below differ only in letter case, so C# treats them as two
        // separate fields bound to two different objects.
        window.Image_BG = window.GetComponent<Image>("CorpsSetting/Image_BG");
        window.Button_back = window.GetComponent<Button>("CorpsSetting/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("CorpsSetting/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("CorpsSetting/Button_Back/Button_Home");
        window.Image_Bg = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg");
        window.Image_CorpsHead = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_CorpsHead");
        window.Image_HeadBg = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_CorpsHead/Image_HeadBg");
        window.Image_HeadIcon = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_CorpsHead/Image_HeadBg/Image_HeadIcon");
        window.Image_CorpsManifesto = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_CorpsManifesto");
        window.Image_CropNameLine = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_CorpsManifesto/Image_CropNameLine");
        // Text_CropName and Text_CorpName are two separate fields with separate paths, one under
        // Image_CorpsManifesto and one under Image_CorpsName.
        window.Text_CropName = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_CorpsManifesto/Text_CropName");
        window.Image_CorpsManifestoBg = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_CorpsManifestoBg");
        window.Text_CorpsManifesto = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Image_Bg/MainLeft/Text_CorpsManifesto");
        window.Button_ChangeManifesto = window.GetComponent<Button>("CorpsSetting/MainNode/Image_Bg/MainLeft/Button_ChangeManifesto");
        window.Image_ChooseNode = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_ChooseNode");
        // The role list's RecycleView is nested inside Image_ChooseNode, so moving that node also
        // changes this path.
        window.ScrollView_RoleChoose = window.GetComponent<PhxhSDK.RecycleView>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_ChooseNode/ScrollView_RoleChoose");
        window.Image_CorpsName = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_CorpsName");
        window.Image_CorpNameBg = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_CorpsName/Image_CorpNameBg");
        window.Text_CorpName = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_CorpsName/Text_CorpName");
        window.Button_ChangeName = window.GetComponent<Button>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_CorpsName/Button_ChangeName");
        window.Image_JoinSetting = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_JoinSetting");
        window.Image_JoinLevelBg = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_JoinSetting/Image_JoinLevelBg");
        window.Text_JoinLevel = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_JoinSetting/Text_JoinLevel");
        // Both toggles sit under Image_JoinSetting and are bound as two independent fields.
        window.Toggle_ManualControl = window.GetComponent<Toggle>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_JoinSetting/Toggle_ManualControl");
        window.Toggle_AutoPass = window.GetComponent<Toggle>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_JoinSetting/Toggle_AutoPass");
        window.Image_Manifesto = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_Manifesto");
        window.ScrollView_TagChoose = window.GetComponent<PhxhSDK.RecycleView>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_Manifesto/ScrollView_TagChoose");
        // These two paths run through Viewport/Content/TagItem, so they bind the objects under
        // that single TagItem node.
        window.Button_ChooseTag = window.GetComponent<Button>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_Manifesto/ScrollView_TagChoose/Viewport/Content/TagItem/Button_ChooseTag");
        window.Image_ChoosenIcon = window.GetComponent<Image>("CorpsSetting/MainNode/Image_Bg/MainRight/Image_Manifesto/ScrollView_TagChoose/Viewport/Content/TagItem/Image_ChoosenIcon");
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
    }
}
