// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_RealNameIdentifyBinder
{
    /// <summary>
    /// Binds six components under Image_Bg, including two TMP_InputField entries for name and ID,
    /// each nested in its own Name or ID parent node.
    /// </summary>
    public static void GetComponents(UI_RealNameIdentifyController window)
    {
        window.Image_Bg = window.GetComponent<Image>("Image_Bg");
		window.Text_Title = window.GetComponent<TMP_Text>("Image_Bg/Text_Title");
		window.Text_Info = window.GetComponent<TMP_Text>("Image_Bg/Text_Info");
		window.InputField_Name = window.GetComponent<TMP_InputField>("Image_Bg/Name/InputField_Name");
		window.InputField_ID = window.GetComponent<TMP_InputField>("Image_Bg/ID/InputField_ID");
		window.Button_Confirm = window.GetComponent<Button>("Image_Bg/Button_Confirm");
    }
}
