/*
 * Shows the accumulated sign-in rewards in a scroll view and closes when its background is tapped.
 * OnInit fills the fields, then gives the scroll view a count function and a per-cell update. The
 * scroll view calls that update for each cell when OnShow asks it to redraw. Both functions read
 * GetAccumulateSignObj() afresh on every call, so nothing is cached here.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The UI_DailyBonus window: a cell per day of the sign-in's rewards (Sign.json); a tap on its background closes it.</summary>
public class UI_DailyBonusController : UIWindow
{
    public Image Image_Title;
    public TMP_Text Text_DailyBonus;
    public Image Image_S;
    public PhxhSDK.PhxhScrollView ScrollView_Reward;
    public Image Image_Poster;
    public Image Image_TalkBG;
    public TMP_Text Text_Talk;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_DailyBonus);

    protected override void OnInit()
    {
        // Must run first, because the lines after it use ScrollView_Reward.
        UI_DailyBonusBinder.GetComponents(this);
        AddBgClose(() => CloseWindow());
        ScrollView_Reward.SetItemCountFunc(() => SignUpManager.Instance.GetAccumulateSignObj().ItemList.Count);
        ScrollView_Reward.SetUpdateFunc(_RefreshItem);
    }

    protected override void OnShow(object data = null) => ScrollView_Reward.UpdateData();

    void _RefreshItem(int index, RectTransform item)
    {
        var reward = SignUpManager.Instance.GetAccumulateSignObj().ItemList[index];
        new GenericItem(item.gameObject).SetInfo(reward.Id, reward.Count);
    }
}
