/*
 * Lets a player edit their legion's name, join level limit, approval mode, tags, manifesto and
 * head icon, then save them. _OnInit builds a working Legion from LegionManager's current legion
 * and copies its values into the _cache fields. All edits go only to those caches. Closing asks
 * for confirmation: confirming validates the caches, writes them into the working Legion and sends
 * a save request. The window closes only when the save-success or legion-lost event arrives. The
 * head picker is a popup inside the window. It tracks a list position (_curSelectHeadIdx)
 * separately from the committed head index (_cacheHeadIndex).
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using PhxhSDK;
using UnityEngine.UI;
using System.Collections.Generic;
using AccountSystem;
using Framework.EventManager;
using Framework.UI;
using Gameplay;
using Gameplay.Common;
using Gameplay.Legion;
using Common = Gameplay.Common;
using NORSANIX;
using TMPro;
using UnityEngine.Events;

public class UI_LegionSettingPanelController : UIWindow
{
    #region 脚本工具生成的代码

    public Image Image_BG;
    public Button Button_Back;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_Bg;
    public Image Image_CorpsHead;
    public Image Image_HeadBg;
    public Image Image_HeadIcon;
    public Image Image_CorpsManifesto;
    public Image Image_CropNameLine;
    public TMP_Text Text_CropName;
    public Image Image_CorpsManifestoBg;
    public TMP_Text Text_CorpsManifesto;
    public Button Button_ChangeManifesto;
    public Image Image_ChooseNode;
    public RecycleView ScrollView_RoleChoose;
    public Image Image_CorpsName;
    public Image Image_CorpNameBg;
    public TMP_Text Text_CorpName;
    public Button Button_ChangeName;
    public Image Image_JoinSetting;
    public Image Image_JoinLevelBg;
    public TMP_Text Text_JoinLevel;
    public Toggle Toggle_ManualControl;
    public Toggle Toggle_AutoPass;
    public Image Image_Manifesto;
    public RecycleView ScrollView_TagChoose;
    public Button Button_ChooseTag;
    public Image Image_ChoosenIcon;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    #endregion

    public static async UniTask<UIWindow> Open()
    {
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_LegionSettingPanel);
    }

    private Legion _legion;
    private string _cacheName = "";
    public TMP_InputField InputField_JoinLevel;
    public TMP_InputField InputField_LegionName;
    private List<int> _cacheLabelList = new List<int>();
    private Button _btnHead;
    private List<int> _allTagIdxList;
    private int _cacheLevelLimit;
    private int _cacheManifestoIdx;
    private int _cacheHeadIndex;
    LegionExamineType _examineType;
    private int _curSelectHeadIdx;
    private Button _btnHeadClose;
    private GameObject _goAlreadyEquip;
    public Button Button_NotEquip;
    private Image _imgHeadRight;

    protected override void OnInit()
    {
        // Works on a new Legion built from MyLegion. The caches are written back to this object
        // only in _SetLegionData, when saving.
        _legion = new Legion(LegionManager.Instance.MyLegion);
        _allTagIdxList = Common.GLConfig.Inst.legion.LegionLabelList;
        // The binder fills the generated fields first. The later lookups and _OnInit depend on
        // those references being set.
        UI_LegionSettingPanelBinder.GetComponents(this);
        InputField_JoinLevel = GetComponent<TMP_InputField>(
            "CorpsSetting/MainNode/Image_Bg/MainRight/Image_JoinSetting/InputField_JoinLevel");
        InputField_LegionName = GetComponent<TMP_InputField>(
            "CorpsSetting/MainNode/Image_Bg/MainRight/Image_CorpsName/InputField_LegionName");
        _btnHead = Image_HeadIcon.GetComponent<Button>();
        _goAlreadyEquip = FindObj("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_ChooseNode/Image_AlreadyEquip");
        Button_NotEquip = (GetComponent<Button>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_ChooseNode/Button_NotEquip"));
        _btnHeadClose =
            GetComponent<Button>("CorpsSetting/MainNode/Image_Bg/MainLeft/Image_ChooseNode/Image_Bg/Button_Close");
        _imgHeadRight =
            GetComponent<Image>(
                "CorpsSetting/MainNode/Image_Bg/MainLeft/Image_ChooseNode/HeadUsing/ImageHeadBg/ImageHeadIcon");

        // OnInit binds the widgets; OnShow then fills them from the caches through _Refresh.
        _OnInit();
    }

    protected override void OnShow(object data = null)
    {
        _Refresh();
    }

    protected override void OnRefresh(object data = null)
    {
    }

    protected override void OnHide()
    {
    }

    protected override void OnRelease()
    {
        // This removes the listeners registered in _OnInit.
        EventManager<EventName>.Instance.Unregister(EventName.ActLegionUpdateSuccess, _OnSaveSuccess);
        EventManager<EventName>.Instance.Unregister(EventName.LoseLegion, _OnLegionLose);
    }

    private void _OnInit()
    {
        BindButton(_btnHead, _OnClickHead);
        Button btn = CommonUtils.GetComponent<Button>(Image_ChooseNode.gameObject, "BgClose");
        BindButton(btn, _OnClickHeadNodeBg);
        InputField_JoinLevel.onEndEdit.AddListener(_OnInputChange);
        InputField_LegionName.onValueChanged.AddListener(_OnNameInputChange);
        InputField_LegionName.onEndEdit.AddListener(_OnNameEditEnd);
        BindButton("CorpsSetting/MainNode/Image_Bg/Button_Close", _OnClickClose);
        BindButton(Button_ChangeManifesto, _OnClickManifesto);
        BindButton(_btnHeadClose, _OnCloseHead);
        BindButton(Button_NotEquip, _OnClickEquip);

        _InitData();
        // _InitData adds the toggle listeners before this call. Setting isOn here can therefore
        // fire them, but they only write back the same approval type.
        _InitExamine();
        ScrollView_TagChoose.Init(_RefreshTagItem);
        ScrollView_RoleChoose.Init(_RefreshHeadItem);
        // The head picker starts hidden and is opened by clicking the head icon.
        GameObjectEx.SetActiveEx(Image_ChooseNode.gameObject, false);
        // These listeners are the only way the window closes after a confirmed save. Both are
        // removed in OnRelease.
        EventManager<EventName>.Instance.Register(EventName.ActLegionUpdateSuccess, _OnSaveSuccess);
        EventManager<EventName>.Instance.Register(EventName.LoseLegion, _OnLegionLose);
    }

    private void _InitExamine()
    {
        // If the legion's type is neither automatic nor manual, neither toggle is switched on
        // here.
        if (this._examineType == LegionExamineType.LgEAuto)
            Toggle_AutoPass.isOn = true;
        if (this._examineType == LegionExamineType.LgEManual)
            Toggle_ManualControl.isOn = true;
    }

    private void _InitData()
    {
        _cacheName = _legion.Name;
        _cacheLevelLimit = _legion.MinActorLevel;
        // Copies the tag list so that toggling tags does not change the Legion's list before
        // saving.
        _cacheLabelList = new List<int>(_legion.TabIdxList);
        _cacheManifestoIdx = _legion.ManifestoID;
        _cacheHeadIndex = _legion.HeadIndex;
        _examineType = _legion.ExamineType;
        Toggle_ManualControl.onValueChanged.AddListener(_OnLgEManual);
        Toggle_AutoPass.onValueChanged.AddListener(_OnAutoToggle);
    }

    private void _SetLegionData()
    {
        _legion.Name = _cacheName;
        _legion.MinActorLevel = _cacheLevelLimit;
        // Assigns the cache list itself, so the Legion and this window share one list from then
        // on.
        _legion.TabIdxList = _cacheLabelList;
        _legion.ManifestoID = _cacheManifestoIdx;
        _legion.HeadIndex = _cacheHeadIndex;
        _legion.ExamineType = _examineType;
    }

    private void _Refresh()
    {
        _RefreshHead();
        _RefreshManifesto();
        _RefreshName();
        _RefreshLevelLimit();
        // Tag items are drawn by _RefreshTagItem, one per configured tag.
        ScrollView_TagChoose.ShowList(_allTagIdxList.Count);
    }

    private async void _RefreshHead()
    {
        // _cacheHeadIndex is a head index, not a position in the picker list.
        string headPath = LegionManager.GetLegionHeadPath(_cacheHeadIndex, false);
        Image_HeadIcon.sprite = await LoadAssetAsync<Sprite>(headPath);
    }

    private void _RefreshManifesto()
    {
        string str = LegionManager.Instance.GetLegionManifestoStr(_cacheManifestoIdx);
        Text_CorpsManifesto.text = str;
    }

    private void _RefreshName()
    {
        InputField_LegionName.text = _cacheName;
    }

    private void _RefreshLevelLimit()
    {
        InputField_JoinLevel.text = _cacheLevelLimit.ToString();
    }

    private void _RefreshTagItem(GameObject go, int index)
    {
        var btn = CommonUtils.GetComponent<Button>(go, "Button_ChooseTag");
        var goChoose = CommonUtils.GetGameObject(go, "Image_ChoosenIcon");
        // An item shows as chosen when its configured tag value is in the cached selection.
        // Example: if _allTagIdxList[2] is 5 and the cache holds 5, item 2 is marked.
        GameObjectEx.SetActiveEx(goChoose, _cacheLabelList.Contains(_allTagIdxList[index]));
        BindButton(btn, _OnClickTagItem, index);
    }

    //左侧的大头像列表
    private async void _RefreshHeadItem(GameObject go, int index)
    {
        var img = CommonUtils.GetComponent<Image>(go, "ImageHeadBg/ImageHeadIcon");
        var imgUsing = CommonUtils.GetComponent<Image>(go, "ImageUsing");
        var imgSelect = CommonUtils.GetComponent<Image>(go, "ImageChoosen");
        var imgNotSelect = CommonUtils.GetComponent<Image>(go, "ImageNotChoosen");
        var btn = CommonUtils.GetComponent<Button>(go, "Button");

        // index is a position in the picker list. GetHeadIndex turns it into a head index;
        // GetHeadListIdx does the reverse.
        string path = LegionManager.GetLegionHeadPath(LegionManager.GetHeadIndex(index), false);
        img.sprite = await LoadAssetAsync<Sprite>(path);
        int headSelectIdx = LegionManager.GetHeadIndex(index);
        // The "using" mark compares head indexes and shows the committed head. The chosen and
        // not-chosen marks compare list positions and show the item currently browsed in the
        // popup.
        GameObjectEx.SetActiveEx(imgUsing.gameObject, (headSelectIdx == _cacheHeadIndex));
        imgSelect.gameObject.SetActive(index == _curSelectHeadIdx);
        imgNotSelect.gameObject.SetActive(index != _curSelectHeadIdx);
        BindButton(btn, _OnClickHeadItem, index);
    }

    //右侧大图标
    private async void _RefreshHeadRight()
    {
        string path = LegionManager.GetLegionHeadPath(LegionManager.GetHeadIndex(_curSelectHeadIdx), false);
        _imgHeadRight.sprite = await LoadAssetAsync<Sprite>(path);
    }

    private void _RefreshHeadButton()
    {
        // Turns the committed head index back into a list position so it can be compared with the
        // browsed position.
        int headIdx = LegionManager.GetHeadListIdx(_cacheHeadIndex);
        // The "already equipped" mark and the equip button are mutually exclusive; only one of
        // them is shown.
        GameObjectEx.SetActiveEx(_goAlreadyEquip, _curSelectHeadIdx == headIdx);
        GameObjectEx.SetActiveEx(Button_NotEquip.gameObject, (_curSelectHeadIdx != headIdx));
    }

    private void _RefreshHeadNode()
    {
        // Redraws every visible item so the chosen mark moves to the newly clicked position.
        ScrollView_RoleChoose.UpdateList();
        _RefreshHeadRight();
        _RefreshHeadButton();
    }

    private void _OnAutoToggle(bool isOn)
    {
        // The bool is not read: any change event on this toggle sets automatic approval.
        this._examineType = LegionExamineType.LgEAuto;
    }

    private void _OnLgEManual(bool isOn)
    {
        // As with the automatic toggle, any change event sets manual approval, whatever isOn is.
        this._examineType = LegionExamineType.LgEManual;
    }

    private void _OnClickTagItem(int index)
    {
        int tab = _allTagIdxList[index];
        // Clicking a selected tag removes it; clicking an unselected tag adds it.
        if (_cacheLabelList.Contains(tab))
        {
            _cacheLabelList.Remove(tab);
        }
        else
        {
            int num = Common.GLConfig.Inst.legion.LegionLabelMax;
            // When the selection is full, the oldest tag is dropped. Example: with a maximum of 3
            // and [2,5,7], clicking tag 9 gives [5,7,9].
            if (_cacheLabelList.Count >= num)
            {
                _cacheLabelList.RemoveAt(0);
            }

            _cacheLabelList.Add(tab);
        }

        ScrollView_TagChoose.UpdateList();
    }

    private void _OnClickHead()
    {
        GameObjectEx.SetActiveEx(Image_ChooseNode.gameObject, true);
        // Opens the picker on the committed head, so the equip button starts hidden behind the
        // "already equipped" mark.
        _curSelectHeadIdx = LegionManager.GetHeadListIdx(_cacheHeadIndex);
        List<string> headList = LegionManager.GetHeadIconList();
        ScrollView_RoleChoose.ShowList(headList.Count);
        _RefreshHeadButton();
    }

    private void _OnClickHeadNodeBg()
    {
        GameObjectEx.SetActiveEx(Image_ChooseNode.gameObject, false);
    }

    private void _OnClickHeadItem(int index)
    {
        // Only the browsed position changes here. The legion head changes only through
        // _OnClickEquip.
        _curSelectHeadIdx = index;
        _RefreshHeadNode();
    }

    private void _OnInputChange(string str)
    {
        int level;
        // Text that does not parse as a number falls back to the previous limit instead of being
        // rejected.
        if (!int.TryParse(str, out level))
        {
            level = _cacheLevelLimit;
        }
        int minLevel = Common.GLConfig.Inst.legion.LegionJoinLevelLimit;
        int maxLevel = 999;
        // Clamps the limit between the configured minimum and 999. Example: if the configured
        // minimum is 10, "5" becomes 10, "1500" becomes 999, and "abc" keeps the old value.
        if (level < minLevel)
        {
            level = minLevel;
        }

        if (level > maxLevel)
        {
            level = maxLevel;
        }

        _cacheLevelLimit = level;
        // Writes the clamped value back so the field shows what will be saved.
        InputField_JoinLevel.text = _cacheLevelLimit.ToString();
    }

    private void _OnNameEditEnd(string str)
    {
        // Names longer than 7 characters are cut when editing ends. Example: "ABCDEFGHIJ" becomes
        // "ABCDEFG".
        if (str.Length > 7)
        {
            str = str.Remove(7);
        }

        InputField_LegionName.text = str;
        _cacheName = str;
    }

    private void _OnNameInputChange(string str)
    {
        // Keeps the cache in step with every keystroke; the 7-character cut happens only at end of
        // edit.
        _cacheName = str;
    }

    private void _OnClickClose()
    {
        string title = CommonUtils.GetLocalizeText("legion_save_title");
        string desc = CommonUtils.GetLocalizeText("legion_save_desc");
        string yes = CommonUtils.GetLocalizeText("Yes");
        string no = CommonUtils.GetLocalizeText("Not");
        // Confirming runs _Save and declining runs _Cancel. Only _Cancel closes the window
        // directly.
        UITipsManager.ShowConfirmTwo(title, desc, yes, no, _Save, _Cancel);
    }

    private async void Home()
    {
        await CommonUtils.CloseUIWithScene(UINameConst.UI_Camp);
        GameStateManager.Instance.ChangeState(new GameStateMainScene());
        
    }

    private void _OnClickManifesto()
    {
        // Passes the current index so that LegionManager can choose the next manifesto from it.
        _cacheManifestoIdx = LegionManager.Instance.GetRandomManifestoIdx(_cacheManifestoIdx);
        _RefreshManifesto();
    }

    private void _OnSaveSuccess()
    {
        this.CloseWindow();
    }

    private void _OnLegionLose()
    {
        this.CloseWindow();
    }
    private void _OnCloseHead()
    {
        GameObjectEx.SetActiveEx(Image_ChooseNode.gameObject, false);
    }

    private void _OnClickEquip()
    {
        // Commits the browsed list position as the new head index and closes the picker. Nothing
        // is sent to the server until saving.
        _cacheHeadIndex = LegionManager.GetHeadIndex(_curSelectHeadIdx);
        _RefreshHead();
        GameObjectEx.SetActiveEx(Image_ChooseNode.gameObject, false);
    }

    private void _Save()
    {
        // If validation fails, a tip is shown and the window stays open with the edits kept.
        if (!_CheckCreateInfo())
            return;
        _SetLegionData();
        // The window does not close here. It waits for ActLegionUpdateSuccess, which calls
        // _OnSaveSuccess.
        LegionManager.Instance.ReqSaveLegionInfo(_legion);
    }

    private void _Cancel()
    {
        // Closes without saving. The cached edits are discarded along with the window.
        CloseWindow();
    }

    private bool _CheckCreateInfo()
    {
        // Checks run in order and stop at the first failure, so only one tip is shown. An empty
        // name, a name under 3 characters and no selected tag each block the save.
        if (_cacheName == "")
        {
            string ttname = CommonUtils.GetLocalizeText("legion_tip_name");
            UITipsManager.ShowTips(ttname, EShowTipType.Error);
            return false;
        }

        else if (_cacheName.Length < 3)
        {
            string ttname = CommonUtils.GetLocalizeText("legion_tip_name_short");
            UITipsManager.ShowTips(ttname, EShowTipType.Error);
            return false;
        }

        else if (_cacheLabelList.Count < 1)
        {
            string ttname = CommonUtils.GetLocalizeText("legion_tip_Label");
            UITipsManager.ShowTips(ttname, EShowTipType.Error);
            return false;
        }

        return true;
    }
}
