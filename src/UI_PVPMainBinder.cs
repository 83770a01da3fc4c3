// 自动生成 UI组件绑定
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_PVPMainBinder
{
    /// <summary>
    /// Empty body, so no field of the controller is assigned by this call.
    /// </summary>
    public static void GetComponents(UI_PVPMainController window)
    {
    }
}
