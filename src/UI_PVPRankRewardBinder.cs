// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_PVPRankRewardBinder
{
    /// <summary>
    /// Fills two controller fields by hierarchy path; each path must match the node names,
    /// including the lowercase rankingrewards segment.
    /// </summary>
    public static void GetComponents(UI_PVPRankRewardController window)
    {
        window.TextTip = window.GetComponent<TMP_Text>("Image_RankBG/rankingrewards/TextTip");
		window.Button_Close = window.GetComponent<Button>("Image_RankBG/Button_Close");
    }
}
