/*
 * Holds the UIFightInfoTip window's title and state texts and its four RecycleView lists.
 * UIFightInfoTipBinder assigns all of them when OnInit runs.
 */
using TMPro;

/// <summary>The UIFightInfoTip window: the fields its binder fills.</summary>
public class UIFightInfoTipController : UIWindow
{
    public TMP_Text Text_Title;
    public TMP_Text Text_Attribute;
    /// <summary>
    /// RecycleView is written with its RenterelSDK namespace because this file imports only TMPro.
    /// </summary>
    public RenterelSDK.RecycleView ScrollView_Attribute;
    public RenterelSDK.RecycleView ScrollView_Icon;
    public TMP_Text Text_State;
    public RenterelSDK.RecycleView ScrollView_Buff;
    public RenterelSDK.RecycleView ScrollView_IconGrid;
    public TMP_Text Text_StateGrid;
    public RenterelSDK.RecycleView ScrollView_BuffGrid;

    protected override void OnInit()
    {
        UIFightInfoTipBinder.GetComponents(this);
    }
}
