/*
 * Shows the attribute details of a character. Open packs the character data and a detail type into
 * a private struct that is handed to the window manager, and OnBeforeInit unpacks it. OnInit binds
 * the widgets, applies the blur backdrop and builds two AttributePanels that share one template
 * object but put their rows under different content nodes. Only for the Current type does it fill
 * them, from the character config's attribute group and from the config of the character's weapon.
 * Each attribute whose AttributeBase row has a non-zero RoleShowInBoard is cloned from the
 * template and filled by an AttributeBaseItem, which sets the number, localized name, optional
 * change figure, icon and tip visibility.
 */
using ExcelConfig;
using Framework;
using cfg.UI;
using Gameplay;
using Gameplay.Net;
using Gameplay.Savedata;
using RenterelSDK;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework.SDebug;
using cfg.CharacterCfg;
using Gameplay.ConditionExpr;
using TableConfig;
using cfg;
using cfg.BoundsCfg;
using cfg.ShopCfg;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils.Bounds;
using Utils.Bounds.Data;
using cfg.WeaponCfg;

public class UI_CulDetailNewTempController : UIWindow
{
    #region Properties
    public Image Image_TopBg;
    public TMP_Text Text_Title;
    public Button Button_Close;
    public RecycleView ScrollView_Tab;
    public Image Image_AttriIcon;
    public TMP_Text Text_AttriNumber;
    public TMP_Text Text_PropertyName;
    public Button Button_Tip;
    public TMP_Text Text_ChangeNum;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    #endregion

    #region Fields
    private AttributePanel characterAttriPanel;
    private AttributePanel weaponAttriPanel;
    private CharacterDataInfo mCharacterData;
    /// <summary>
    /// Stays Current when the window is opened without an inputData payload.
    /// </summary>
    private UI_CultivateDetailNewController.DetailType type = UI_CultivateDetailNewController.DetailType.Current;
    #endregion

    #region Open
    /// <summary>
    /// Private, so only Open can build the payload that OnBeforeInit expects.
    /// </summary>
    private struct inputData
    {
        public CharacterDataInfo characterData;
        public UI_CultivateDetailNewController.DetailType type;
    }

    public static async UniTask<UIWindow> Open(CharacterDataInfo data, UI_CultivateDetailNewController.DetailType type  = UI_CultivateDetailNewController.DetailType.Current)
    {
        CommonUtils.CaptureScreenshot();
        inputData input_data = new ()
        {
            characterData                = data,
            type                         = type,
        };
        return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(UINameConst.UI_CulDetailNewTemp, input_data);
    }
    protected override void OnBeforeInit(object data = null)
    {
        // Payloads of any other type are ignored, which leaves both fields at their defaults.
        if (data is inputData input_data)
        {
            mCharacterData          = input_data.characterData;
            type                            = input_data.type;
        }
    }
    #endregion

    #region Phase
    protected override void OnInit()
    {
        UI_CulDetailNewTempBinder.GetComponents(this);

        BindButton(Button_Close, OnBackBtnClick);

        #region Shader
        var image = GetComponent<RawImage>("GaussianBlurMask");
        image.texture = CommonUtils.GetScreenTexture2D();
        #endregion

        // The template sits under Viewport, outside either Content list, and its clones are placed
        // under the two content nodes.
        var pf_Property = FindObj("CultiveDetail/ScrollView_Tab/Viewport/UI_Property");
        var characterAttriContent = FindObj("CultiveDetail/ScrollView_Tab/Viewport/Content/CharacterAttri/content");
        var weaponAttriContent = FindObj("CultiveDetail/ScrollView_Tab/Viewport/Content/WeaponAttri/content");
        characterAttriPanel = new AttributePanel(pf_Property, characterAttriContent);
        weaponAttriPanel = new(pf_Property, weaponAttriContent);

        // For any other detail type both panels stay empty.
        if (type == UI_CultivateDetailNewController.DetailType.Current) SetCharacterInfo();
    }


    protected override void OnRefresh(object data = null)
    {
    }

    #endregion

    #region Private Function
    private void SetCharacterInfo()
    {
        // Character base attributes go in the first panel, and the attributes of the weapon from
        // WeaponId() go in the second.
        characterAttriPanel.SetInfos(mCharacterData.Cfg.AttributeGroup);
        var weaponID = mCharacterData.WeaponId();
        var weaponCfg = Singlenton<Framework.TableManager>.Instance.Tables.WeaponConfig.GetOrDefault(weaponID);
        weaponAttriPanel.SetInfos(weaponCfg.AttributeGroup);
    }

    private void OnBackBtnClick()
    {
        // The click sound is played before the window is destroyed.
        Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_common_click", AudioCriManager.EPlayType.SE, null, false, 29, false);
        CloseWindow(UIWindowCloseType.DestroyGameObject);
    }

    #endregion

    #region Util Classes
    /// <summary>
    /// Clones one template row per displayable attribute under a fixed parent. SetInfos only adds
    /// rows and never removes them, so calling it twice lists every attribute twice.
    /// </summary>
    private class AttributePanel
    {
        private GameObject prefab;
        private GameObject root;

        public AttributePanel(GameObject prefab, GameObject root)
        {
            this.prefab = prefab;
            this.root = root;
        }

        public void SetInfos(Dictionary<ActorCfg.AttributeType, float> attriGroup)
        {
            foreach (var attribute in attriGroup)
            {
                // The dictionary key is cast to int to look up its AttributeBase row. A missing
                // row is logged and skipped.
                var attributeBase = Singlenton<Framework.TableManager>.Instance.Tables.AttributeBase.GetOrDefault((int)attribute.Key);
                if (attributeBase == null)
                {
                    DebugUtil.LogError("AttributeBase表内未配置相关属性,请检查: " + attribute.Key);
                    continue;
                }
                if (attributeBase.RoleShowInBoard == 0) //如果配表里不需要在面板显示，就不需要实例化生成
                {
                    continue;
                }
                // A clone keeps the template's active state, so it is activated explicitly below.
                var obj = UnityEngine.Object.Instantiate(prefab, root.transform);
                var item = new AttributeBaseItem(obj);
                obj.SetActive(true);
                // A change of 0 is passed and the show flag keeps its default of false, so the
                // change text stays hidden.
                item.SetData(attribute.Key, attribute.Value, 0);
            }
        }
    }
    #endregion

}
/// <summary>
/// Wraps one attribute row. It finds its five widgets by child name and binds the tip button once,
/// in the constructor.
/// </summary>
public class AttributeBaseItem : UIGameObjectWrapper
{
    #region Fields

    #endregion

    #region Properties
    public Image Image_AttriIcon { get; private set; }
    public TMP_Text Text_AttriNumber { get; private set; }
    public TMP_Text Text_PropertyName { get; private set; }
    public Button Button_Tip { get; private set; }
    public TMP_Text Text_ChangeNum { get; private set; }
    #endregion

    public AttributeBaseItem(GameObject root, bool isScaleShow = true) : base(root, isScaleShow) 
    {
        Image_AttriIcon = GetComponent<Image>("Image_AttriIcon");
        Text_AttriNumber = GetComponent<TMP_Text>("Text_AttriNumber");
        Text_PropertyName = GetComponent<TMP_Text>("Text_PropertyName");
        Button_Tip = GetComponent<Button>("Button_Tip");
        Text_ChangeNum = GetComponent<TMP_Text>("Text_ChangeNum");
        CommonUtils.BindButton(Button_Tip, OnTipBtnClick);
    }
    /// <summary>
    /// Holds the attribute type of the last successful SetData, and is written only there.
    /// </summary>
    private ActorCfg.AttributeType curShownType = default;
    /// <summary>
    /// If the type has no AttributeBase row, the error is logged and the method returns, leaving
    /// the previous texts and icon in place. The value uses float.ToString(), so 1500 shows as
    /// "1500" and 12.5 as "12.5" under an invariant-style culture.
    /// </summary>
    public void SetData(ActorCfg.AttributeType attributeType, float value, int changeValue, bool isShowChangeNum = false)
    {
        var attributeBase = Singlenton<Framework.TableManager>.Instance.Tables.AttributeBase.GetOrDefault((int)attributeType);
        if (attributeBase == null)
        {
            DebugUtil.LogError("AttributeBase表内未配置相关属性,请检查: " + attributeType);
            return;
        }

        curShownType = attributeType;

        Text_AttriNumber.text = value.ToString();

        Text_PropertyName.text = CommonUtils.GetLocalizeText(attributeBase.AttName);

        if (isShowChangeNum)
        {
            Text_ChangeNum.text = changeValue.ToString();
            Text_ChangeNum.gameObject.SetActive(true);
        }
        else
        {
            Text_ChangeNum.gameObject.SetActive(false);
        }

        var iconPath = attributeBase.AttShowIcon;
        SetIcon(iconPath).Forget();
        // The tip button is shown only when AttDesShow is exactly 1.
        Button_Tip.gameObject.SetActive(attributeBase.AttDesShow == 1);
    }
    /// <summary>
    /// The icon is scaled to zero while loading so no stale sprite shows. On both success and
    /// failure the scale is put back to one, and a failed load keeps whatever sprite was there
    /// before.
    /// </summary>
    private async UniTask SetIcon(string path)
    {
        Image_AttriIcon.transform.localScale = Vector3.zero;
        Sprite sprite = await LoadAssetAsync<Sprite>(path);
        if (sprite != null)
        {
            Image_AttriIcon.sprite = sprite;
        }
        else
        {
            DebugUtil.LogError("SetIcon: " + path + " 失败");
        }
        Image_AttriIcon.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Only writes a log line.
    /// </summary>
    private void OnTipBtnClick()
    {

        DebugUtil.Log($"On Tip Click");
    }
}
