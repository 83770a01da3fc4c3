using TMPro;
using UnityEngine.UI;

/// <summary>The UI_SkipPlot window: the fields its binder fills.</summary>
public class UI_SkipPlotController : UIWindow
{
    public TMP_Text Text_PlotTitle;
    public TMP_Text Text_PlotContent;
    public Button Button_Cancel;
    public Button Button_Confirm;

    protected override void OnInit()
    {
        UI_SkipPlotBinder.GetComponents(this);
    }
}
