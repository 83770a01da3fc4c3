/*
 * Holds the UI_FightInfoTip window's widgets as public fields: the attribute icons with their
 * label and number texts, a distance-scale list and three buff buttons. UI_FightInfoTipBinder
 * fills them in OnInit, and the class binds nothing itself.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_FightInfoTip window: the fields its binder fills.</summary>
public class UI_FightInfoTipController : UIWindow
{
    public Button Button_Close;
    public TMP_Text Text_Title;
    public TMP_Text Text_GridName;
    public Button Button_CharacterInfo;
    public TMP_Text Text_EffectDescribe;
    public TMP_Text Text_EnemyName;
    public Button Button_GridInfo;
    public Image Image_AttriHp;
    public TMP_Text Text_AttriHp;
    public TMP_Text Text_AttriHpNumber;
    public Image Image_AttriShiled;
    public TMP_Text Text_AttriShiled;
    public TMP_Text Text_AttriShiledfNumber;
    public Image Image_AttriDefend;
    public TMP_Text Text_AttriDef;
    public TMP_Text Text_AttriDefNumber;
    public Image Image_AttriBulletAttack;
    public TMP_Text Text_AttriBA;
    public TMP_Text Text_AttriBulletAttack;
    public Image Image_AttriBulletRadious;
    /// <summary>
    /// ScrollView_DistanceScale is a RecycleView, so its rows are drawn through that type's API.
    /// </summary>
    public PhxhSDK.RecycleView ScrollView_DistanceScale;
    public TMP_Text Text_BuffDesc;
    public Button Button_Buff1;
    public Button Button_Buff2;
    public Button Button_Buff3;

    protected override void OnInit()
    {
        GameLogic.UI_FightInfoTipBinder.GetComponents(this);
    }
}
