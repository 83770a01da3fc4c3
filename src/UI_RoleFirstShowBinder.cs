// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_RoleFirstShowBinder
{
    /// <summary>
    /// Binds six fields; only the region image is nested, under ImageRegionBg, which has no
    /// underscore and no field of its own.
    /// </summary>
    public static void GetComponents(UI_RoleFirstShowController window)
    {
        window.Image_RoleImg = window.GetComponent<Image>("Image_RoleImg");
		window.Image_RegionImg = window.GetComponent<Image>("ImageRegionBg/Image_RegionImg");
		window.Text_CharacterName = window.GetComponent<TMP_Text>("Text_CharacterName");
		window.Text_RegionDesc = window.GetComponent<TMP_Text>("Text_RegionDesc");
		// Black bars are root-level nodes, as in the player info window.
		window.Image_TopBlackBar = window.GetComponent<Image>("Image_TopBlackBar");
		window.Image_BottomBlackBar = window.GetComponent<Image>("Image_BottomBlackBar");
    }
}
