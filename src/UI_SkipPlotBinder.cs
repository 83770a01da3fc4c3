// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_SkipPlotBinder
{
    /// <summary>
    /// Binds the title text, content text, cancel button and confirm button, all under the root
    /// node ImageBg, which is spelled without an underscore.
    /// </summary>
    public static void GetComponents(UI_SkipPlotController window)
    {
        window.Text_PlotTitle = window.GetComponent<TMP_Text>("ImageBg/Text_PlotTitle");
		window.Text_PlotContent = window.GetComponent<TMP_Text>("ImageBg/Text_PlotContent");
		window.Button_Cancel = window.GetComponent<Button>("ImageBg/Button_Cancel");
		window.Button_Confirm = window.GetComponent<Button>("ImageBg/Button_Confirm");
    }
}
