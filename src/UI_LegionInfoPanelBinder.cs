/*
 * Fills the fields of a UI_LegionInfoPanelController with UI components, each fetched by type and
 * by a slash-separated path through the window's hierarchy. The static GetComponents takes the
 * controller and calls that controller's own GetComponent<T>(path) once per field. None of the
 * assignments reads another field, so their order does not change the outcome. The controller's
 * fields hold these references only after this method has run. Renaming or moving an object in the
 * hierarchy therefore means editing the matching path string here, and the generic type must match
 * the component on that object.
 */
using Neo.UI;
using UnityEngine.UI;
using TMPro;
using SDLineBox;

public class UI_LegionInfoPanelBinder
{
    public static void GetComponents(UI_LegionInfoPanelController window)
    {
        // Most paths start at CorpsSetting and then split into the Button_Back, MainNode/Left,
        // MainNode/Right and MainNode/Bottom branches.
        window.Image_BG = window.GetComponent<Image>("CorpsSetting/Image_BG");
        window.Button_back = window.GetComponent<Button>("CorpsSetting/Button_Back/Button_back");
        window.Text_Back = window.GetComponent<TMP_Text>("CorpsSetting/Button_Back/Button_back/Text_Back");
        window.Button_Home = window.GetComponent<Button>("CorpsSetting/Button_Back/Button_Home");
        window.Image_HeadBg = window.GetComponent<Image>("CorpsSetting/MainNode/Left/Image_HeadBg");
        window.Image_HeadIcon = window.GetComponent<Image>("CorpsSetting/MainNode/Left/Image_HeadBg/Image_HeadIcon");
        window.Image_InfoLine = window.GetComponent<Image>("CorpsSetting/MainNode/Left/Image_InfoLine");
        window.Image_InfoLine2 = window.GetComponent<Image>("CorpsSetting/MainNode/Left/Image_InfoLine2");
        window.Image_CorpsWifi = window.GetComponent<Image>("CorpsSetting/MainNode/Left/Image_CorpsWifi");
        window.Image_CorpsManifestoBg = window.GetComponent<Image>("CorpsSetting/MainNode/Left/Image_CorpsManifestoBg");
        window.Text_CorpsName = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Left/Text_CorpsName");
        window.Text_CorpsLevel = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Left/Text_CorpsLevel");
        window.Text_CorpsExp = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Left/Text_CorpsExp");
        window.Text_CorpsNumber = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Left/Text_CorpsNumber");
        window.Text_CorpsDesc = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Left/Text_CorpsDesc");
        window.Text_CorpsManifesto = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Left/Text_CorpsManifesto");
        window.Button_CorpsSetting = window.GetComponent<Button>("CorpsSetting/MainNode/Left/Button_CorpsSetting");
        window.Button_CorpsMail = window.GetComponent<Button>("CorpsSetting/MainNode/Left/Button_CorpsMail");
        window.Image_Line = window.GetComponent<Image>("CorpsSetting/MainNode/Right/Image_Line");
        window.Text_MemberInfo = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Right/TextNode/Text_MemberInfo");
        // The RecycleView type is written with its PhxhSDK namespace because that namespace is not
        // among the usings above.
        window.ScrollView_MemberList = window.GetComponent<PhxhSDK.RecycleView>("CorpsSetting/MainNode/Right/ScrollView_MemberList");
        // From here to Button_SetJob the paths run through Viewport/Content/MemberItem, so each of
        // these fields holds the one object under that MemberItem node, not one per row in the
        // list.
        window.Image_ChooseBg = window.GetComponent<Image>("CorpsSetting/MainNode/Right/ScrollView_MemberList/Viewport/Content/MemberItem/Image_ChooseBg");
        window.Image_LevelBg = window.GetComponent<Image>("CorpsSetting/MainNode/Right/ScrollView_MemberList/Viewport/Content/MemberItem/Image_LevelBg");
        window.Text_MemberName = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Right/ScrollView_MemberList/Viewport/Content/MemberItem/Text_MemberName");
        window.Text_MemberLevel = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Right/ScrollView_MemberList/Viewport/Content/MemberItem/Text_MemberLevel");
        window.Text_Job = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Right/ScrollView_MemberList/Viewport/Content/MemberItem/Text_Job");
        // Both operation buttons sit under OperationNode inside the same MemberItem.
        window.Button_ForceExit = window.GetComponent<Button>("CorpsSetting/MainNode/Right/ScrollView_MemberList/Viewport/Content/MemberItem/OperationNode/Button_ForceExit");
        window.Button_SetJob = window.GetComponent<Button>("CorpsSetting/MainNode/Right/ScrollView_MemberList/Viewport/Content/MemberItem/OperationNode/Button_SetJob");
        window.Button_Share = window.GetComponent<Button>("CorpsSetting/MainNode/Bottom/Button_Share");
        window.Text_EndDesc = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Bottom/Text_EndDesc");
        window.Text_EndTime = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Bottom/Text_EndTime");
        window.Image_Des = window.GetComponent<Image>("CorpsSetting/MainNode/Bottom/Image_Des");
        window.Button_Create = window.GetComponent<Button>("CorpsSetting/MainNode/Bottom/Button_Create");
        // These two paths have no CorpsSetting prefix, so they are looked up from the window root
        // beside CorpsSetting rather than inside it.
        window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
        window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
        // This field comes last in the list but its object lives under MainNode/Left with the
        // other corps texts.
        window.Text_CorpsCurrentMember = window.GetComponent<TMP_Text>("CorpsSetting/MainNode/Left/Text_CorpsCurrentMember");
    }
}
