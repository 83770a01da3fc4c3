using TMPro;

/// <summary>The UI_WaveTip window: the fields its binder fills.</summary>
public class UI_WaveTipController : UIWindow
{
    public TMP_Text Text_Wave;

    protected override void OnInit()
    {
        UI_WaveTipBinder.GetComponents(this);
    }
}
