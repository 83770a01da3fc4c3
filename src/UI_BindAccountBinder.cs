/*
 * Binds the account-binding window into its controller. Under Image_BG it reads three groups.
 * First, a Normal panel with a title and a RecycleView list of bind entries. Second, a MailBind
 * form with mail, verify code and two password TMP_InputFields plus get-code and confirm buttons.
 * Third, a MailUnBind form with its own info text, verify code field and buttons.
 */
using UnityEngine;
using SRF;
using UnityEngine.UI;
using DG.Tweening;
using HotFix;
using MH;
using Sirenix.OdinInspector;
using UnityEngine.Rendering;
using UnityEngine.Extension;
using MG;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using PhxhSDK;
public class UI_BindAccountBinder
{    
    public static void GetComponents(UI_BindAccountController window)
    {
        window.Image_BG = window.GetComponent<Image>("Image_BG");
        window.Button_Close = window.GetComponent<Button>("Image_BG/Button_Close");
        window.Text_Title = window.GetComponent<TMP_Text>("Image_BG/Normal/Text_Title");
        window.ScrollView_Item = window.GetComponent<RecycleView>("Image_BG/Normal/ScrollView_Item");
        // These four fields come from the BindItem node under the list's content, so they refer to
        // that one node at this path.
        window.Text_Info = window.GetComponent<TMP_Text>("Image_BG/Normal/ScrollView_Item/Viewport/Content/BindItem/AlreadyBind/Text_Info");
        window.Button_UnLock = window.GetComponent<Button>("Image_BG/Normal/ScrollView_Item/Viewport/Content/BindItem/AlreadyBind/Button_UnLock");
        window.Button_UnBind = window.GetComponent<Button>("Image_BG/Normal/ScrollView_Item/Viewport/Content/BindItem/Button_UnBind");
        window.Text_BindTitle = window.GetComponent<TMP_Text>("Image_BG/Normal/ScrollView_Item/Viewport/Content/BindItem/Button_UnBind/Text_BindTitle");
        window.Text_MailBind = window.GetComponent<TMP_Text>("Image_BG/Bind/MailBind/Text_MailBind");
        window.InputField_MailAccount = window.GetComponent<TMP_InputField>("Image_BG/Bind/MailBind/InputField_MailAccount");
        window.InputField_BindVerifyCode = window.GetComponent<TMP_InputField>("Image_BG/Bind/MailBind/InputField_BindVerifyCode");
        window.Button_BindVerifyCodeGet = window.GetComponent<Button>("Image_BG/Bind/MailBind/Button_BindVerifyCodeGet");
        window.InputField_Pass = window.GetComponent<TMP_InputField>("Image_BG/Bind/MailBind/InputField_Pass");
        window.InputField_Pass_Again = window.GetComponent<TMP_InputField>("Image_BG/Bind/MailBind/InputField_Pass_Again");
        window.Button_Confirm = window.GetComponent<Button>("Image_BG/Bind/MailBind/Button_Confirm");
        window.Text_MailUnBind = window.GetComponent<TMP_Text>("Image_BG/Bind/MailUnBind/Text_MailUnBind");
        window.Text_UnBindInfo = window.GetComponent<TMP_Text>("Image_BG/Bind/MailUnBind/Text_UnBindInfo");
        // The unbind form has its own verify code field and get-code button, distinct from the
        // bind form's, so the two forms are bound to separate components.
        window.InputField_UnBindVerifyCode = window.GetComponent<TMP_InputField>("Image_BG/Bind/MailUnBind/InputField_UnBindVerifyCode");
        window.Button_UnBindVerifyCodeGet = window.GetComponent<Button>("Image_BG/Bind/MailUnBind/Button_UnBindVerifyCodeGet");
        window.Button_UnBindConfirm = window.GetComponent<Button>("Image_BG/Bind/MailUnBind/Button_UnBindConfirm");
    }
}
