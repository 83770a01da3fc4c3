/*
 * Holds the credit point exchange panel's widgets, which its binder assigns in OnInit. They are
 * decrease and add buttons, a slider with left and right number texts, count and cost texts, and
 * close and exchange buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_CreditPointExchangePanel window: the fields its binder fills.</summary>
public class UI_CreditPointExchangePanelController : UIWindow
{
    public Button Button_Decrease;
    public Button Button_Add;
    public TMP_Text Left_Num;
    public TMP_Text Right_Num;
    public TMP_Text Text_num;
    public TMP_Text Text_consume;
    public Slider Slider_Bar;
    public Button Button_Close;
    public TMP_Text Text_Title;
    public Button Button_ExchangeBtn;

    protected override void OnInit()
    {
        UI_CreditPointExchangePanelBinder.GetComponents(this);
    }
}
