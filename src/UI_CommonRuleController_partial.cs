/*
 * Holds the rule popup's widget fields and AutoBindField, which resolves each field by its path
 * under the window root. UI_CommonRuleController.OnInit calls AutoBindField before binding the
 * close button, so moving or renaming a node in the hierarchy means changing its path here.
 */
using Framework;
using Gameplay;
using Gameplay.UI_Utility;
using RenterelSDK;
using UnityEngine;
using UnityEngine.UI;

public partial class UI_CommonRuleController : UIWindow
{
    #region 自动绑定

    ///<summary>
    /// 关闭
    ///</summary>
    public Button Button_Close;
    ///<summary>
    /// Text
    ///</summary>
    public TMPro.TMP_Text Text_title;
    ///<summary>
    /// 玩法规则
    ///</summary>
    public TMPro.TMP_Text Text_Rule;
    ///<summary>
    /// Scroll View
    ///</summary>
    public ScrollRect ScrollView;


    protected override void AutoBindField()
    {
        Button_Close = GetComponent<Button>("Image_BG/Button_Close");
        Text_title = GetComponent<TMPro.TMP_Text>("Image_BG/Image_BG (1)/Text (TMP)");
        Text_Rule = GetComponent<TMPro.TMP_Text>("Image_BG/Scroll View/Viewport/Content/Text_Rule");
        ScrollView = GetComponent<ScrollRect>("Image_BG/Scroll View");
    }
    #endregion
}
