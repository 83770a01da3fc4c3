/*
 * Fills the battle info tip controller's fields by path under Content. Two sibling groups are
 * bound. MapGridInfo has a grid name, an effect text and a character info button. RoleGridInfo has
 * an enemy name, a grid info button, attribute rows and a buff area. Each attribute row is an
 * Image with a label text and a number text beneath it.
 */
using UnityEngine;
namespace GameLogic
{
	public class UI_FightInfoTipBinder
	{		
		public static void GetComponents(UI_FightInfoTipController window)
		{
			window.Button_Close = window.GetComponent<UnityEngine.UI.Button>("Content/ImageTopBg/Button_Close");
			window.Text_Title = window.GetComponent<TMPro.TMP_Text>("Content/ImageTopBg/Text_Title");
			window.Text_GridName = window.GetComponent<TMPro.TMP_Text>("Content/MapGridInfo/ImageBg/ImageNameBg/Text_GridName");
			// Button_CharacterInfo belongs to MapGridInfo and Button_GridInfo belongs to
			// RoleGridInfo; the paths, not the names, decide which group each button is in.
			window.Button_CharacterInfo = window.GetComponent<UnityEngine.UI.Button>("Content/MapGridInfo/ImageBg/Button_CharacterInfo");
			window.Text_EffectDescribe = window.GetComponent<TMPro.TMP_Text>("Content/MapGridInfo/ImageBg/ImageMidBg/Text_EffectDescribe");
			window.Text_EnemyName = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageNameBg/Text_EnemyName");
			window.Button_GridInfo = window.GetComponent<UnityEngine.UI.Button>("Content/RoleGridInfo/ImageBG/Button_GridInfo");
			window.Image_AttriHp = window.GetComponent<UnityEngine.UI.Image>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriHp");
			window.Text_AttriHp = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriHp/Text_AttriHp");
			window.Text_AttriHpNumber = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriHp/Text_AttriHpNumber");
			window.Image_AttriShiled = window.GetComponent<UnityEngine.UI.Image>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriShiled");
			window.Text_AttriShiled = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriShiled/Text_AttriShiled");
			window.Text_AttriShiledfNumber = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriShiled/Text_AttriShiledfNumber");
			window.Image_AttriDefend = window.GetComponent<UnityEngine.UI.Image>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriDefend");
			// The defense row's node is Image_AttriDefend, while its texts are Text_AttriDef and
			// Text_AttriDefNumber, so search for both spellings when tracing it.
			window.Text_AttriDef = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriDefend/Text_AttriDef");
			window.Text_AttriDefNumber = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriDefend/Text_AttriDefNumber");
			window.Image_AttriBulletAttack = window.GetComponent<UnityEngine.UI.Image>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriBulletAttack");
			// Text_AttriBA and Text_AttriBulletAttack are both children of
			// Image_AttriBulletAttack, the same two-text layout as the hp, shield and defense
			// rows.
			window.Text_AttriBA = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriBulletAttack/Text_AttriBA");
			window.Text_AttriBulletAttack = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriBulletAttack/Text_AttriBulletAttack");
			window.Image_AttriBulletRadious = window.GetComponent<UnityEngine.UI.Image>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriBulletRadious");
			// The bullet radius row has no text fields; its only bound child is a RecycleView,
			// ScrollView_DistanceScale, nested inside the image.
			window.ScrollView_DistanceScale = window.GetComponent<PhxhSDK.RecycleView>("Content/RoleGridInfo/ImageBG/ImageAttriBg/Image_AttriBulletRadious/ScrollView_DistanceScale");
			window.Text_BuffDesc = window.GetComponent<TMPro.TMP_Text>("Content/RoleGridInfo/ImageBG/ImageStateTitle/Text_BuffDesc");
			// Exactly three buff buttons are bound, each by its own fixed path beside
			// Text_BuffDesc.
			window.Button_Buff1 = window.GetComponent<UnityEngine.UI.Button>("Content/RoleGridInfo/ImageBG/ImageStateTitle/Button_Buff1");
			window.Button_Buff2 = window.GetComponent<UnityEngine.UI.Button>("Content/RoleGridInfo/ImageBG/ImageStateTitle/Button_Buff2");
			window.Button_Buff3 = window.GetComponent<UnityEngine.UI.Button>("Content/RoleGridInfo/ImageBG/ImageStateTitle/Button_Buff3");
		}
				
	}
}
