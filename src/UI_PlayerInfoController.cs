/*
 * Player profile window. It shows level, uid, an experience ring, name, description, birthday, the
 * head icon and up to ten displayed medal slots. OnInit binds buttons that open the edit and
 * picker windows and fills the static fields once. It also registers three events that refresh
 * info, medals and head; OnRelease removes the same three. OnShow and OnResume reload medals and
 * head, so changes made in child windows appear on return. Medal slots read ids from
 * MedalManager.ShownMedals and load icons asynchronously from the medal config table.
 */
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using Gameplay.Net;
using PhxhSDK;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.GridLayoutGroup;

public class UI_PlayerInfoController : UIWindow
{
    public Image Image_Bg;
    public Image Image_DarkTop;
    public Image Image_DarkBottom;
    public Image Image_DarkLeft;
    public Image Image_DarkRight;
    public Image Image_BgItem;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_InfoBg;
    public Image Image_HeadPic;
    public Button Button_HeadPic;
    public Image Image_Head;
    public TMP_Text Text_Level;
    public Image Image_ExpCircle;
    public TMP_Text Text_PlayerName;
    public Button Button_EditName;
    public Image Image_UidBg;
    public Image Image_UidBg1;
    public TMP_Text Text_Uid;
    public TMP_Text Text_UserIdText;
    public Button Button_ImageChangeGame;
    public Button Button_BindAccount;
    public TMP_Text Text_BirthdayCh;
    public TMP_Text Text_Birthday;
    public Button Button_EditBirthday;
    public TMP_Text Text_Sign;
    public Button Button_EditIntroduction;
    public TMP_Text Text_Desc;
    public Image Image_Medal0_up;
    public Image Image_Medal1_up;
    public Image Image_Medal2_up;
    public Image Image_Medal3_up;
    public Image Image_Medal4_up;
    public Image Image_Medal0_down;
    public Image Image_Medal1_down;
    public Image Image_Medal2_down;
    public Image Image_Medal3_down;
    public Image Image_Medal4_down;
    public Button Button_EditMedal;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    public Button Button_CopyId;
    public TMP_Text Text_Wear;

    /// <summary>
    /// Ten slot images, bottom row first and then top row; position i here is matched with
    /// ShownMedals[i] in RefreshMedalItem.
    /// </summary>
    List<Image> MedalList;


    public static UniTask<UIWindow> Open()
    {
        return UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_PlayerInfo);
    }

    protected override void OnInit()
    {
        UI_PlayerInfoBinder.GetComponents(this);
        BindButton(Button_back, OnCloseClick);
        BindButton(Button_Home, OnHomeClick);
        BindButton(Button_EditName, SetName);
        BindButton(Button_EditIntroduction, SetIntroduction); 
        BindButton(Button_EditBirthday, SetBirthday);
        // The description text itself also opens the introduction editor, as well as its edit
        // button.
        BindButton(Text_Desc.GetComponent<Button>(), SetIntroduction);
        BindButton(Button_BindAccount, OnBindAccount);
        BindButton(Button_CopyId, CopyUID);

        MedalList = new List<Image>
        {
            Image_Medal0_down, Image_Medal1_down, Image_Medal2_down, Image_Medal3_down, Image_Medal4_down,
            Image_Medal0_up, Image_Medal1_up, Image_Medal2_up, Image_Medal3_up, Image_Medal4_up
        };

        BindButton(Button_ImageChangeGame, OnImageChangeClick);
        BindButton(Button_EditMedal, OnMedalClick);
        BindButton(Button_HeadPic, OnHeadChangeClick);

        // The Level property is cast to int to look up the level table row, which supplies both
        // the displayed level and the experience needed for the next level.
        cfg.ActorCfg.DataActorLevel levelCfg = Singlenton<ActorLevelTableHelper>.Instance.Get((int)Singlenton<Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.Level));
        int Level = levelCfg.Level;
        // Level, uid and experience are set only here, so none of the three registered events
        // updates them.
        Text_Level.text = Level.ToString();

        OnChangeInfo();
        RefreshHead();

        Text_Uid.text = Singlenton<Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.ActorId).ToString();
        float Exp = Singlenton<Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.Exp);
        // Fill is the current exp divided by the exp needed at this level; for example, 30 of 120
        // gives 0.25.
        Image_ExpCircle.fillAmount = Exp / Singlenton<ActorLevelTableHelper>.Instance.GetLevelUpExp(levelCfg.Level);

        // Each registration is paired with an Unregister in OnRelease, using the same handler.
        Singlenton<EventManager<EventManager.EventName>>.Instance.Register(EventManager.EventName.PlayerInfoChange, OnChangeInfo);
        Singlenton<EventManager<EventManager.EventName>>.Instance.Register(EventManager.EventName.RefreshChosenMedals, RefreshMedals);
        Singlenton<EventManager<EventManager.EventName>>.Instance.Register(EventManager.EventName.RefreshPlayerHead, RefreshHead);
    }

    protected override void OnShow(object data = null)
    {
        RefreshMedals();
        RefreshHead();
    }

    // 界面恢复到前台
    protected override void OnResume()
    {
        RefreshMedals();
        RefreshHead();
    }

    protected override void OnRefresh(object data = null)
    {
        
    }

    protected override void OnHide()
    {
        
    }

    protected override void OnRelease() 
    {
        // Must mirror the three registrations in OnInit exactly, or the events keep calling into a
        // released window.
        Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister(EventManager.EventName.PlayerInfoChange, OnChangeInfo);
        Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister(EventManager.EventName.RefreshChosenMedals, RefreshMedals);
        Singlenton<EventManager<EventManager.EventName>>.Instance.Unregister(EventManager.EventName.RefreshPlayerHead, RefreshHead);
    }

    protected override void OnCloseClick()
    {
        base.OnCloseClick();
        CloseWindow();
    }
    private void OnHomeClick()
    {
        CommonUtils.HomeToMain();
    }

    void LockFunction()
    {
        CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("uiInterface_LockedFunctionality"));
    }

    void OnHeadChangeClick()
    {
        UI_HeadIconChooseController.Open().Forget();
    }

    void OnImageChangeClick()
    {
        UI_ChoosePersonController.Open().Forget();
    }

    void OnMedalClick()
    {
        UI_MedalEditorShowPanelController.Open().Forget();
    }


    public void CopyUID()
    {
        // Copies the same actor id value that Text_Uid shows, as its ToString text.
        GUIUtility.systemCopyBuffer = Singlenton<Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.ActorId).ToString();
        CommonUtils.ShowMessageTips(CommonUtils.GetLocalizeText("PlayerInfo_UidCopy"));
    }
    public void SetName()
    {
        UI_WriteNameController.WriteNameData writeData = new UI_WriteNameController.WriteNameData
        {
            callback = null,
            type = NORSANIX.SetNickNameType.Lobby
        };
        UI_WriteNameController.Open(writeData).Forget();
    }
    public void OnBindAccount()
    {
        UI_BindAccountController.Open().Forget();
    }
    public void SetIntroduction()
    {
        UI_EditIntroductionController.Open().Forget();
    }

    public void SetBirthday()
    {
        UI_EditBirthdayController.Open().Forget();
    }

    void OnChangeInfo()
    {
        Text_PlayerName.text = Singlenton<Actor>.Instance.Base.Nickname;
        // Only an exact empty string falls back to the localized default introduction.
        if (Singlenton<Actor>.Instance.Base.Description == String.Empty)
        {
            Text_Desc.text = CommonUtils.GetLocalizeText("Introduction_default");
        }
        else 
        {
            Text_Desc.text = Singlenton<Actor>.Instance.Base.Description;
        }
        
        // The birthday property is treated as a timestamp; it is shown as year/month/day without
        // zero padding.
        DateTime dt = CommonUtils.GetTimeByTimestamp(Singlenton<Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.Birthday));
        Text_Birthday.text = $"{dt.Year}/{dt.Month}/{dt.Day}";
    }

    void RefreshMedals()
    {
        // Called before ShownMedals is read below; its return value is not used.
        Singlenton<MedalManager>.Instance.GetCurShownMedals();
        for (int i = 0; i < MedalList.Count; i++)
        {
            // Slot loads are started without awaiting, so icons can appear in any order.
            RefreshMedalItem(i).Forget();
        }

        // Counts the non-zero ids, since zero marks an empty slot.
        int showCount = 0;
        for (int i = 0; i < Singlenton<MedalManager>.Instance.ShownMedals.Length; i++)
        {
            var medalId = Singlenton<MedalManager>.Instance.ShownMedals[i];
            if (medalId == 0)
                continue;
            showCount += 1;
        }
        var str_unselect = "434343";
        // Shows the displayed medal count in white over the total number of slots (the
        // EditCacheMedals length) in the str_unselect colour; for example, 3 shown out of 5 gives
        // "3/5".
        Text_Wear.text = string.Format("<color=#FFFFFF>{0}</color>/<color=#{2}>{1}</color>", showCount, Singlenton<MedalManager>.Instance.EditCacheMedals.Length, str_unselect);
    }

    async void RefreshHead()
    {
        int headPicId = (int)Singlenton<Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.HeadIcon);
        string path = Singlenton<PlayerHeadManager>.Instance.GetHeadIconPath(headPicId);
        // Ids 0 and 1 both use the default icon; the path from PlayerHeadManager is only used for
        // other ids.
        if (headPicId == 0 || headPicId == 1)
            Image_HeadPic.sprite = await LoadAssetAsync<Sprite>("Assets/Art_Out/UI/Texture/HeadIcon/Icon_HeadPic_Default.png");
        else
            Image_HeadPic.sprite = await LoadAssetAsync<Sprite>(path);
    }

    private async UniTask RefreshMedalItem(int index)
    {
        if (index < 0 || index >= MedalList.Count)
        {
            return;
        }

        var data = Singlenton<MedalManager>.Instance.ShownMedals[index];
        // An empty slot hides its count badge and disables the Image, so nothing is drawn there.
        if (data == 0)
        {
            // 如果data为0，隐藏计数节点
            var countNode = MedalList[index].GetComponentInChildren<UIMedalCountNode>(true);
            if (countNode != null)
            {
                countNode.gameObject.SetActive(false);
            }

            MedalList[index].enabled = false;
            return;
        }

        // Re-enables the slot, which an earlier refresh may have disabled when it was empty.
        MedalList[index].enabled = true;
        var medalData = Singlenton<TableManager>.Instance.Tables.MedalConfig.GetOrDefault(data);
        // An id missing from MedalConfig is logged, and the slot stays enabled with whatever
        // sprite it had before.
        if (medalData == null)
        {
            DebugUtil.LogError($"没有这个勋章物品{data}");
            return;
        }


        var countNode_ = MedalList[index].GetComponentInChildren<UIMedalCountNode>(true);
        if (countNode_ != null)
        {
            // The count node gets the medal's item id, the count getter and whether the medal can
            // be obtained repeatedly.
            countNode_.SetNode((uint)medalData.ItemID, MedalManager.GetMedalCount, medalData.IsRepeatGet);
        }

        string path = medalData.IconPath;
        Sprite sprite = await LoadAssetAsync<Sprite>(path);
        // The sprite is only replaced when loading succeeds; otherwise the previous sprite stays
        // and the path is logged.
        if (sprite != null)
        {
            MedalList[index].sprite = sprite;
        }
        else
        {
            DebugUtil.LogError("没有这个勋章路径: " + path);
        }
    }
}
