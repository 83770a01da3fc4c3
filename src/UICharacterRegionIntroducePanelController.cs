/*
 * Shows a scrolling list of factions taken from the FactionAttri table. OnBeforeInit records every
 * faction ID in table order and starts preloading each flag sprite. OnInit binds the widgets, puts
 * the screenshot captured in Open onto the blur mask, and asks the recycle view for one cell per
 * recorded faction. Whenever the recycle view fills a cell, RefreshItem finds or creates that
 * cell's IntroItem and fills it with the faction's flag, localized name, description and bonus
 * lines. SetInfo reads the sprite back with GetPreLoadResult, so the path it builds must match the
 * one preloaded in OnBeforeInit.
 */
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using NetWork;
using System.Collections.Generic;
using RenterelSDK;
using System;
using Framework;
using Gameplay;
using Gameplay.Net.ChatNetController;
using CriWare;
using TMPro;
using cfg.CharacterCfg;
using Cysharp.Threading.Tasks;
using ExcelConfig;
using Framework;
using Framework.SDebug;
using Gameplay;
using Gameplay.ActivityInformation;
using Gameplay.ChatData;
using Gameplay.Net;
using Gameplay.Net.ChatNetController;
using Gameplay.Savedata;
using LuaInterface;
using NetWork;
using RenterelSDK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Utils.Bounds;
using Utils.Bounds.Data;

public class UICharacterRegionIntroducePanelController : UIWindow
{
    #region Properties
    public RecycleView ScrollView_JobIntro;
    public Image Image_RegionIcon;
    public TMP_Text Text_RegionName;
    public TMP_Text Text_Introduce;
    public TMP_Text Text_Effective;
    #endregion

    #region Fields
    /// <summary>
    /// Faction IDs in FactionAttri table order. RefreshItem indexes into this list by cell index,
    /// and its count is the number of cells shown. It is only appended to, in OnBeforeInit, and
    /// never cleared.
    /// </summary>
    private List<int> ShownFacList = new();

    /// <summary>
    /// Maps a cell GameObject's instance ID to its wrapper, so the child lookups in IntroItem's
    /// constructor run once per cell rather than on every refresh.
    /// </summary>
    private Dictionary<int, IntroItem> _dicItem = new Dictionary<int, IntroItem>();
    #endregion

    #region Windows Common Method

    /// <summary>
    /// The screenshot is taken before the window is created so that OnInit can show it as the
    /// blurred backdrop.
    /// </summary>
    public static async UniTask<UIWindow> Open()
    {
        CommonUtils.CaptureScreenshot();
        return await Singlenton<UIManager>.Instance.CreateAndOpenWindow(UINameConst.UICharacterRegionIntroducePanel);
    }

    /// <summary>
    /// ShownFacList must be filled here because OnInit sizes the list from its Count. The preloads
    /// are started and forgotten, and none of them is awaited.
    /// </summary>
    protected override void OnBeforeInit(object data = null)
    {
        var factionAttriCfg = Singlenton<Framework.TableManager>.Instance.Tables.FactionAttri;
        foreach(var dataFactionAttri in factionAttriCfg.DataList)
        {
            ShownFacList.Add(dataFactionAttri.Faction);
            var loadPath = $"Assets/Art_Out/UI/Texture/Icon/CharacterRegion/{dataFactionAttri.FlagPicPath}";
            Singlenton<AssetManager>.Instance.PostPreload<Sprite>(loadPath).Forget();
        }
    }
    protected override void OnInit()
    {
        UICharacterRegionIntroducePanelBinder.GetComponents(this);

        // The blur mask is optional here, and a missing RawImage just skips the backdrop.
        var image = GetComponent<RawImage>("GaussianBlurMask");

        if (image != null)
        {
            image.texture = CommonUtils.GetScreenTexture2D();
        }

        // The fill callback is registered before ShowList, so that the cells created by ShowList
        // are filled through RefreshItem.
        ScrollView_JobIntro.Init(RefreshItem);

        // 显示列表
        ScrollView_JobIntro.ShowList(ShownFacList.Count, true);
    }

    protected override void OnShow(object data = null)
    {
    }

    protected override void OnRefresh(object data = null)
    {
    }

    protected override void OnHide()
    {
    }

    #endregion

    #region Private Method
    /// <summary>
    /// index is a position in ShownFacList, and cell is the GameObject that the recycle view is
    /// reusing for that position.
    /// </summary>
    private void RefreshItem(GameObject cell, int index)
    {
        // Wrappers are cached per cell instance, so a recycled cell always reuses the wrapper
        // built on that same cell.
        int cellKey = cell.GetInstanceID();
        if (!_dicItem.TryGetValue(cellKey, out var item))
        {
            item = new IntroItem(cell);
            _dicItem.Add(cellKey, item);
        }

        item.SetInfo(ShownFacList[index]);
    }
    #endregion
    /// <summary>
    /// Wraps one list cell: the constructor looks up its four widgets once, and SetInfo rewrites
    /// them for whichever faction the cell currently shows.
    /// </summary>
    private class IntroItem : UIGameObjectWrapper
    {
        #region Properties
        public Image Image_RegionIcon;
        public TMP_Text Text_RegionName;
        public TMP_Text Text_Introduce;
        public TMP_Text Text_Effective;
        #endregion

        #region Method
        public IntroItem(GameObject root, bool isScaleShow = true) : base(root, isScaleShow)
        {
            Image_RegionIcon = CommonUtils.GetComponent<Image>(root, "Image_RegionIcon");
            Text_RegionName = CommonUtils.GetComponent<TMP_Text>(root, "Text_RegionName");
            Text_Introduce = CommonUtils.GetComponent<TMP_Text>(root, "Text_Introduce");
            Text_Effective = CommonUtils.GetComponent<TMP_Text>(root, "Text_Effective");
        }
        /// <summary>
        /// An unknown ID is logged and the method returns early, so a recycled cell keeps the
        /// content of the faction it showed before.
        /// </summary>
        public void SetInfo(int factionID)
        {
            var cfg = Singlenton<Framework.TableManager>.Instance.Tables.FactionAttri.GetOrDefault(factionID);
            if (cfg == null)
            {
                Debug.LogError($"Faction data not found for ID: {factionID}");
                return;
            }
            var spritePath = $"Assets/Art_Out/UI/Texture/Icon/CharacterRegion/{cfg.FlagPicPath}";
            // Reads the sprite preloaded in OnBeforeInit, and the path has to match that one
            // exactly.
            Image_RegionIcon.sprite = Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(spritePath);
            Text_RegionName.text = CommonUtils.GetLocalizeText(E_LocalizePrefix.faction, factionID, false);    //这里走收集到的生成id
            Text_Introduce.text = CommonUtils.GetLocalizeText(cfg.Desc);
            var allBounds = BoundsManager.instance.GetBoundsByFraction(factionID).boundsList;
            string combinationDes = "";
            string triggerDesc = "";
            Dictionary<int, string> dicTriggerDesc = new Dictionary<int, string>();
            // Only the first raw config of each bounds entry is used. combinationDes is
            // overwritten on each pass, so the last entry that has configs supplies the shared
            // text, with its numbers stripped. The first numeric parameter of the same key becomes
            // the value shown for that trigger count.
            foreach (var bounds in allBounds)
            {
                var raws = bounds.rawConfigs;
                if (raws.Count > 0)
                {
                    var raw = raws[0];
                    combinationDes = StringManager.Instance.GetTextByKey(BoundsManager.instance.GetBoundsDescKey(raw.ID));
                    combinationDes = RemoveDigitsAndPercent(combinationDes);

                    float value = StringManager.Instance.GetTextFirstParamByKey(BoundsManager.instance.GetBoundsDescKey(raw.ID), out int needConvert);
                    string valueText = CommonUtils.GetAttributeValueText(value, needConvert);
                    // Dictionary.Add throws if two bounds entries share a triggerCount.
                    dicTriggerDesc.Add(bounds.triggerCount, valueText);
                }
            }
            // Joins the values with grey bars and adds no bar after the last. Values "5%", "10%",
            // "15%" become 5%|10%|15%.
            int index = 0;
            foreach(var v in dicTriggerDesc)
            {
                if(index == dicTriggerDesc.Count - 1)
                {
                    triggerDesc += v.Value;
                    break;
                }
                else
                {
                    triggerDesc += v.Value;
                    triggerDesc += "<color=#797A78>|</color>";
                }
                ++index;
            }
            // The stripped description goes on the first line and the joined values on the second.
            // If no bounds entry has configs, both parts are empty.
            Text_Effective.text = string.Format("{0}\n{1}", combinationDes, triggerDesc);
        }

        /// <summary>
        /// Removes every digit and percent sign. For example "Attack +10%" becomes "Attack +". Null
        /// or empty input is returned unchanged.
        /// </summary>
        string RemoveDigitsAndPercent(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;

            // 使用正则表达式匹配数字和百分号
            string result = Regex.Replace(input, @"[\d%]", "");

            return result;
        }
        #endregion
    }
}
