/*
 * Runs the camp edit window: a scrolling list of every camp object in config, drag handling that
 * slides the panel away while an object is placed, and floating save and cancel buttons over each
 * unit being edited. OnInit builds the item list and registers for the camp save and delete
 * events. OnShow opens the building tab and listens for finger releases, and OnUpdate keeps the
 * floating buttons over their units. Dragging a list item puts the camp into drag mode and a
 * finger release ends it; the save and delete events rebuild the floating buttons from the camp's
 * edit units.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using RenterelSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using cfg.CampCfg;

public class UI_CampEditController : UIWindow
{
    #region 编辑枚举

    /// <summary>
    /// 编辑分页
    /// </summary>
    enum E_CampEditTab
    {
        None = 0,
        Building = 1,
        SacrosanctObject = 2,
        Playmates = 3
    }

    #endregion

    #region 配置、数据

    private RectTransform rtsRoot;

    private List<CampItemInfo> listCampItemInfo = new List<CampItemInfo>();

    /// <summary>
    /// Pivot y of 0 or 1 moves the root by its own height while its anchored position stays the
    /// same, so tweening between the two slides the panel in and out.
    /// </summary>
    private readonly Vector2 SHOW_PIVOT = new Vector2(0.5f, 0);
    private readonly Vector2 HIDE_PIVOT = new Vector2(0.5f, 1);
    /// <summary>
    /// Keyed by the instance ID of each recycled list cell, so each cell object gets a single
    /// wrapper that is reused when the cell scrolls to a new index.
    /// </summary>
    private Dictionary<int, CampItem> dicCampItem = new Dictionary<int, CampItem>();

    #endregion

    #region 当前建造物

    private GameObject goUnitUI;

    /// <summary>
    /// Pool of floating button sets; entries beyond the current edit unit count stay allocated but
    /// hidden.
    /// </summary>
    private List<CampUnitUI> listShowCampUnitUI = new List<CampUnitUI>();

    #endregion

    #region 分页

    private E_CampEditTab curTab;

    private Button buttonExit;

    #endregion

    #region 滚动列表

    private RecycleView recycleView;

    #endregion

    #region 方法

    public static async UniTask<UIWindow> Open()
    {
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_CampEdit);
    }

    protected override void OnInit()
    {
        rtsRoot = FindObj("Root").transform as RectTransform;
        goUnitUI = FindObj("UnitUIList/UnitUI");
        buttonExit = GetComponent<Button>("Root/Scroll View/ButtonExit");
        recycleView = GetComponent<RecycleView>("Root/Scroll View");

        // One entry per config row, in table order; the recycle view indexes this list directly.
        var campConfigs = TableManager.Instance.Tables.CampObjectConfig.DataList;
        foreach (var data in campConfigs)
        {
            listCampItemInfo.Add(new CampItemInfo(data));
        }

        rtsRoot.pivot = SHOW_PIVOT;

        recycleView.Init(RefreshItem);

        // Starting at None lets the first OnShow pass the same-tab check and fill the list.
        curTab = E_CampEditTab.None;
        BindButton(buttonExit, OnExitEdit);
        EventManager.Instance.Register(EventManager.EventName.CampDeleteSaveUnity, OnEditUnitChage);
        EventManager.Instance.Register(EventManager.EventName.CampSaveUnity, OnEditUnitChage);
    }

    protected override void OnShow(object data)
    {
        OnTab(E_CampEditTab.Building);

        // Releases over the world and over UI both end a drag, wherever the finger lifts.
        InputManager.Instance.OnFingerUp += OnEndDrag;
        InputManager.Instance.OnFingerUpUI += OnEndDrag;
    }

    protected override void OnUpdate(float dt)
    {
        foreach (var item in listShowCampUnitUI)
        {
            item.Update();
        }
    }

    protected override void OnHide()
    {
        // Unsubscribed on hide so a hidden window no longer ends drags; OnShow subscribes again.
        InputManager.Instance.OnFingerUpUI -= OnEndDrag;
        InputManager.Instance.OnFingerUp -= OnEndDrag;
    }

    protected override void OnRelease()
    {
        EventManager.Instance.Unregister(EventManager.EventName.CampSaveUnity, OnEditUnitChage);
        EventManager.Instance.Unregister(EventManager.EventName.CampDeleteSaveUnity, OnEditUnitChage);
    }

    private void RefreshItem(GameObject cell, int index)
    {
        if (!dicCampItem.TryGetValue(cell.GetInstanceID(), out var item))
        {
            item = new CampItem(cell, OnDrag);
            dicCampItem.Add(cell.GetInstanceID(), item);
        }

        item.SetInfo(listCampItemInfo[index]);
    }

    private void OnExitEdit()
    {
        CampManager.Instance.EnterNormal();
        CloseWindow();
    }

    private void OnTab(E_CampEditTab tab)
    {
        // curTab survives a hide, so a later OnShow with Building already selected does not call
        // ShowList again.
        if (curTab == tab) return;
        switch (tab)
        {
            case E_CampEditTab.Building:
                break;
            // The other tabs return before curTab changes, so selecting them leaves the current
            // tab in place.
            case E_CampEditTab.SacrosanctObject:
                return;
            case E_CampEditTab.Playmates:
                return;
        }

        curTab = tab;

        switch (curTab)
        {
            case E_CampEditTab.Building:
                recycleView.ShowList(listCampItemInfo.Count);
                break;
            case E_CampEditTab.SacrosanctObject:
                break;
            case E_CampEditTab.Playmates:
                break;
        }
    }

    private void OnDrag(CampItemInfo campItemInfo)
    {
        if (!CampManager.Instance.Camp.IsEdit)
        {
            DebugUtil.LogError("当前不是编辑状态");
            return;
        }

        // The panel slides out over 0.3 seconds, which frees the camp view while the object is
        // placed.
        rtsRoot.DOPivot(HIDE_PIVOT, 0.3f);
        CampManager.Instance.Camp.EnterDrag(campItemInfo.Cfg);
    }

    /// <summary>
    /// Runs on every finger release while the window is shown, not only after a list drag, and logs
    /// an error when the camp is not in edit mode.
    /// </summary>
    private void OnEndDrag(Vector2 vector2)
    {
        if (!CampManager.Instance.Camp.IsEdit)
        {
            DebugUtil.LogError("当前不是编辑状态");
            return;
        }

        rtsRoot.DOPivot(SHOW_PIVOT, 0.3f);
        CampManager.Instance.Camp.ExitDrag();
    }

    private void OnSave(Gameplay.Camp.CampUnitBase campUnitBase)
    {
        CampManager.Instance.Camp.SaveCampUnit(campUnitBase);
    }

    private void OnCancelSave(Gameplay.Camp.CampUnitBase campUnitBase)
    {
        CampManager.Instance.Camp.RemoveCampUnit(campUnitBase);
    }

    private void OnEditUnitChage()
    {
        int index = 0;
        var editUnits = CampManager.Instance.Camp.SetEditUnit;
        // Example: with 3 edit units and 5 pooled entries, entries 0 to 2 get the units and
        // entries 3 and 4 are hidden; with 6 units a sixth entry is created.
        foreach (var camp in editUnits)
        {
            if (listShowCampUnitUI.Count <= index)
            {
                // New entries are built from the goUnitUI template together with their pool index.
                var ui = new CampUnitUI(goUnitUI, index, OnSave, OnCancelSave);
                listShowCampUnitUI.Add(ui);
            }

            listShowCampUnitUI[index].SetInfo(camp);
            index++;
        }

        for (; index < listShowCampUnitUI.Count; index++)
        {
            listShowCampUnitUI[index].IsScaleShow = false;
        }
    }

    #endregion

    private sealed class CampItem : UIGameObjectWrapper
    {
        private ButtonUpDrag btnUpDrag;
        private TMP_Text textName;
        private readonly Action<CampItemInfo> dragAction;
        private CampItemInfo campItemInfo;

        public CampItem(GameObject root, Action<CampItemInfo> drag) : base(root, false)
        {
            dragAction = drag;
            textName = GetComponent<TMP_Text>("TextName");
            btnUpDrag = GoRoot.GetComponent<ButtonUpDrag>();
            // The drag callback passes this cell's current info, which changes each time the cell
            // is recycled.
            btnUpDrag.AddUpDrag(OnDrag);
        }

        public void SetInfo(CampItemInfo info)
        {
            campItemInfo = info;
            textName.text = campItemInfo.Cfg.Name;
            IsScaleShow = true;
        }

        private void OnDrag()
        {
            dragAction?.Invoke(campItemInfo);
        }
    }

    private sealed class CampItemInfo
    {
        public DataCampObject Cfg { get; private set; }

        public CampItemInfo(DataCampObject dataCampObject)
        {
            Cfg = dataCampObject;
        }
    }

    private sealed class CampUnitUI : UIGameObjectWrapper
    {
        private Button buttonSave;
        private Button buttonCancel;
        private readonly Action<Gameplay.Camp.CampUnitBase> saveAction;
        private readonly Action<Gameplay.Camp.CampUnitBase> cancelAction;
        private Gameplay.Camp.CampUnitBase campUnit;
        private RectTransform rtsRoot;

        public CampUnitUI(GameObject root, int index, Action<Gameplay.Camp.CampUnitBase> save,
            Action<Gameplay.Camp.CampUnitBase> cancel) : base(root, index, false)
        {
            saveAction = save;
            cancelAction = cancel;

            rtsRoot = GoRoot.transform as RectTransform;
            buttonSave = GetComponent<Button>("ButtonSave");
            buttonCancel = GetComponent<Button>("ButtonCancel");

            Gameplay.CommonUtils.BindButton(buttonSave, OnSave);
            Gameplay.CommonUtils.BindButton(buttonCancel, OnCancel);

            IsActive = true;
        }

        public void SetInfo(Gameplay.Camp.CampUnitBase campUnitBase)
        {
            campUnit = campUnitBase;
            SetPos();

            IsScaleShow = true;
        }

        public void Update()
        {
            // Hidden entries skip repositioning; visible ones follow their unit every frame as the
            // camera moves.
            if (!IsScaleShow) return;
            SetPos();
        }

        private void SetPos()
        {
            // Turns the unit's world position into a screen point with the main camera, then into
            // a point local to this widget's parent with the UI camera, so that localPosition
            // places the buttons over the unit.
            var posScreen = Utils.WorldPosToUIScreenPos(campUnit.GoRoot.transform.position,
                CameraManager.Instance.MainCamera, UIManager.Instance.Size);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rtsRoot.parent as RectTransform, posScreen,
                CameraManager.Instance.UICamera, out Vector2 pos);
            rtsRoot.localPosition = pos;
        }

        private void OnSave()
        {
            saveAction?.Invoke(campUnit);
        }

        private void OnCancel()
        {
            cancelAction?.Invoke(campUnit);
        }
    }
}
