/*
 * Binds the battle pass window's components into its controller by path. The nodes are a back/home
 * bar and a left node with search and tip. There is also a toggle row for reward list and tasks,
 * and a top block with level and experience texts, an experience Slider and a buy-level button. A
 * bottom row of account, claim and other buttons follows, plus scroll views for rewards, task tags
 * and tasks. Several field names differ from the nodes they read, so the path, not the field name,
 * shows which node is bound.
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
public class UI_BattlePassBinder
{    
    public static void GetComponents(UI_BattlePassController window)
    {
        window.Image_BG = window.GetComponent<Image>("BattlePass/Main/Image_BG");
        // The field Button_Back reads the lowercase Button_back node under Button_Back/Pivot.
        window.Button_Back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
        window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
        window.Button_Search = window.GetComponent<Button>("BattlePass/Main/LeftNode/Button_Search");
        window.Text_Tip = window.GetComponent<TMP_Text>("BattlePass/Main/LeftNode/Text_Tip");
        // Both toggles are fetched as Button components, so the controller works with them through
        // the Button type.
        window.Toggle_ReawrdList = window.GetComponent<Button>("BattlePass/Main/MainNode/ToggleNode/Toggle_ReawrdList");
        window.Toggle_Task = window.GetComponent<Button>("BattlePass/Main/MainNode/ToggleNode/Toggle_Task");
        window.Text_SeasonEnd = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/Image_TimeBG/Text_SeasonEnd");
        window.Text_Level = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/Top/Text_Level");
        window.Text_CurrentExp = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/Top/Text_CurrentExp");
        window.Text_CurrentMax = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/Top/Text_CurrentMax");
        window.Slider_Exp = window.GetComponent<Slider>("BattlePass/Main/MainNode/Top/Slider_Exp");
        // Button_PurchaseLevel reads a node named simply Button, and its label is the node named
        // Text (TMP). Renaming either node in the hierarchy requires updating these strings.
        window.Button_PurchaseLevel = window.GetComponent<Button>("BattlePass/Main/MainNode/Top/Button");
        window.Text_PurchaseLevel = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/Top/Button/Text (TMP)");
        window.Button_AdvanceAccount = window.GetComponent<Button>("BattlePass/Main/MainNode/BottomNode/Button_AdvanceAccount");
        window.Button_AlreadyActive = window.GetComponent<Button>("BattlePass/Main/MainNode/BottomNode/Button_AlreadyActive");
        window.Button_Claim = window.GetComponent<Button>("BattlePass/Main/MainNode/BottomNode/Button_Claim");
        window.Button_Gary = window.GetComponent<Button>("BattlePass/Main/MainNode/BottomNode/Button_Gary");
        window.Button_UnLockAdvanced = window.GetComponent<Button>("BattlePass/Main/MainNode/ScrollNode/RewardNode/AdvancedReward/Button_UnLockAdvanced");
        // The field ScrollView_NormalReward reads the node named ScrollView_Reward under
        // RewardNode.
        window.ScrollView_NormalReward = window.GetComponent<PhxhScrollView>("BattlePass/Main/MainNode/ScrollNode/RewardNode/ScrollView_Reward");
        window.ScrollView_TaskTag = window.GetComponent<PhxhScrollView>("BattlePass/Main/MainNode/ScrollNode/TaskNode/ScrollView_TaskTag");
        window.ScrollView_TaskList = window.GetComponent<PhxhScrollView>("BattlePass/Main/MainNode/ScrollNode/TaskNode/ScrollView_TaskList");
        // Each toggle carries two texts, Label and Label_unselected, and each is bound to its own
        // field.
        window.Text_Task = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/ToggleNode/Toggle_Task/Label");
        window.Text_TaskUnselected = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/ToggleNode/Toggle_Task/Label_unselected");
        window.Text_Reward = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/ToggleNode/Toggle_ReawrdList/Label");
        window.Text_RewardUnselected = window.GetComponent<TMP_Text>("BattlePass/Main/MainNode/ToggleNode/Toggle_ReawrdList/Label_unselected");
        // Button_Tip reads the node named Image_instruction and asks it for a Button.
        window.Button_Tip = window.GetComponent<Button>("BattlePass/Main/MainNode/Image_instruction");
    }
}
