/*
 * Lists the actor's vehicles from VehicleCultivateDataManager.DataList in a recycle view and shows
 * one vehicle's name and six attribute values. OnShow and OnRefresh both pass their data to Show,
 * and clicking a list row calls Show with that row's vehicle. _vehicle keeps the selection between
 * calls. The list must be given SetVehicleItem in OnInit before any Show calls ShowList.
 */
using System.Linq;
using cfg.ActorCfg;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The UI_VehicleCultivatePro window: the actor's vehicles in the list, and the chosen one's name
/// and attributes (its row's plus its developed parts').
/// </summary>
public class UI_VehicleCultivateProController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_DarkLeft;
    public Image Image_DarkLeftTop;
    public Image Image_DarkTop;
    public Image Image_DarkBottom;
    public Image Image_OrganizatioFlag;
    public Image Image_AngularShape0;
    public TMP_Text Text_VehicleType;
    public Image Image_AngularShape1;
    public TMP_Text Text_Level;
    public Image Image_AngularShape2;
    public TMP_Text Text_Organization;
    public TMP_Text Text_VehicleName;
    public Button Button_Look;
    public Image Image_Attributes;
    public TMP_Text Text_TitleAttri;
    public TMP_Text Text_EnAttri;
    public Image Image_Hp;
    public TMP_Text Text_HpTitle;
    public TMP_Text Text_HpValue;
    public Image Image_Def;
    public TMP_Text Text_DefTitle;
    public TMP_Text Text_DefValue;
    public Image Image_BulletCount;
    public TMP_Text Text_BulletCountTitle;
    public TMP_Text Text_BulletCountValue;
    public Image Image_MemberCount;
    public TMP_Text Text_MemberCountTitle;
    public TMP_Text Text_MemberCountValue;
    public Image Image_Atk;
    public TMP_Text Text_AtkTitle;
    public TMP_Text Text_AtkValue;
    public Image Image_Speed;
    public TMP_Text Text_SpeedTitle;
    public TMP_Text Text_SpeedValue;
    public Image Image_Terrain;
    public TMP_Text Text_TitleTerrain;
    public TMP_Text Text_EnTerrain;
    public Image Image_Ground;
    public TMP_Text Text_GroundTitle;
    public TMP_Text Text_GroundAdapt;
    public Image Image_Snow;
    public TMP_Text Text_SnowTitle;
    public TMP_Text Text_SnowAdapt;
    public Image Image_Mountain;
    public TMP_Text Text_MountainTitle;
    public TMP_Text Text_MountainAdapt;
    public Image Image_Wood;
    public TMP_Text Text_WoodTitle;
    public TMP_Text Text_WoodAdapt;
    public Button Button_Dev;
    public Button Button_Paint;
    public Image Image_VehicleSkill;
    public TMP_Text Text_TitleSkill;
    public TMP_Text Text_SkillName;
    public Image Image_SkillIcon;
    public Image Image_SkillCoolingTimeBg;
    public TMP_Text Text_SkillCoolingTimeValue;
    public TMP_Text Text_ClassTitle;
    public TMP_Text Text_SkillLevel;
    public TMP_Text Text_SkillInfo;
    public Button Button_TechTree;
    /// <summary>
    /// Initialized once in OnInit and redrawn with the full list count on every Show.
    /// </summary>
    public RenterelSDK.RecycleView ScrollView_VehicleList;

    /// <summary>
    /// Holds the vehicle currently shown; it is matched by nID against the fresh list whenever Show
    /// gets no vehicle.
    /// </summary>
    VehicleCultivateData _vehicle;

    protected override void OnInit()
    {
        UI_VehicleCultivateProBinder.GetComponents(this);
        // The back button closes through the base window's OnCloseClick.
        BindButton(Button_back, OnCloseClick);
        ScrollView_VehicleList.Init(SetVehicleItem);
    }

    /// <summary>
    /// Data that is not a VehicleCultivateData becomes null and goes through Show's fallbacks.
    /// </summary>
    protected override void OnShow(object data = null) => Show(data as VehicleCultivateData);
    protected override void OnRefresh(object data = null) => Show(data as VehicleCultivateData);

    /// <summary>Shows the vehicle given, else the one shown before, else the actor's first.</summary>
    void Show(VehicleCultivateData vehicle)
    {
        var list = VehicleCultivateDataManager.Instance.DataList;
        // Worked cases: with null data and a previous nID of 7 still in the list, the list's entry
        // 7 is taken; on the first show, _vehicle?.nID is null, so nothing matches and the first
        // entry is used; an empty list gives null.
        _vehicle = vehicle ?? list.FirstOrDefault(v => v.nID == _vehicle?.nID) ?? list.FirstOrDefault();
        // The list is redrawn before the null check, so an empty list still clears its rows.
        ScrollView_VehicleList.ShowList(list.Count);
        // With no vehicle, the texts keep whatever they showed before.
        if (_vehicle == null) return;
        Text_VehicleName.text = CommonUtils.GetLocalizeText(_vehicle.Cfg.Name);
        // Each value is the Vehicle row's attribute plus those of the developed parts, as summed
        // by GetAttribute.
        Text_HpValue.text = _vehicle.GetAttribute(AttributeType.Hp).ToString();
        Text_DefValue.text = _vehicle.GetAttribute(AttributeType.Defend).ToString();
        Text_AtkValue.text = _vehicle.GetAttribute(AttributeType.Attack).ToString();
        Text_SpeedValue.text = _vehicle.GetAttribute(AttributeType.MoveSpeed).ToString();
        Text_BulletCountValue.text = _vehicle.GetAttribute(AttributeType.BulletCount).ToString();
        Text_MemberCountValue.text = _vehicle.GetAttribute(AttributeType.MemberCount).ToString();
    }

    void SetVehicleItem(GameObject item, int index)
    {
        // Indexes the same DataList whose Count was passed to ShowList.
        var vehicle = VehicleCultivateDataManager.Instance.DataList[index];
        CommonUtils.GetComponent<TMP_Text>(item, "Text_Name").text = CommonUtils.GetLocalizeText(vehicle.Cfg.Name);
        // A click calls Show, which also redraws the list.
        CommonUtils.BindButton(item.GetComponent<Button>(), () => Show(vehicle));
    }
}
