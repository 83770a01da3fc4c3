using TMPro;

/// <summary>
/// The scrolling notice (marquee): runs its text across the top for ShowSeconds, then closes and
/// tells ScrollNoticeManager, which shows the next one a second later.
/// </summary>
public class UIScrollNoticeController : UIWindow
{
    public const float ShowSeconds = 8f;
    TMP_Text _text;
    float _left;

    protected override void OnInit() => _text = GetComponent<TMP_Text>("Image_Bg/Text_Notice");

    protected override void OnShow(object data = null)
    {
        _text.text = data as string;
        _left = ShowSeconds;
    }

    protected override void OnUpdate(float dt)
    {
        _left -= dt;
        if (_left <= 0) CloseWindow();
    }

    protected override void OnHide() => ScrollNoticeManager.Instance.ShowFinished();
}
