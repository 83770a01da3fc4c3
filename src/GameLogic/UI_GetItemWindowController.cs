using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward window: the next item the player got from the reward queue (its icon, name and
/// count); a tap closes it and the queue shows the next one.
/// </summary>
public class UI_GetItemWindowController : UIWindow
{
    public Image Image_ItemPic;
    public Image Image_Bar;
    public TMP_Text Text_ItemNum;
    public TMP_Text Text_IteamName;
    public TMP_Text Text_Continue;

    protected override void OnInit()
    {
        GameLogic.UI_GetItemWindowBinder.GetComponents(this);
        AddBgClose(OnContinue);
    }

    protected override async void OnShow(object data = null)
    {
        if (!RewardQueueManager.Instance.TryNext(out var next)) return;
        var (id, count) = next;
        Text_IteamName.text = CommonUtils.GetItemName(id);
        Text_ItemNum.text = count.ToString();
        Image_ItemPic.sprite = await LoadAssetAsync<Sprite>(CommonUtils.GetItemPath(id));
    }

    void OnContinue()
    {
        CloseWindow();
        RewardQueueManager.Instance.ShowNext();
    }
}
