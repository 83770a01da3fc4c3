/*
 * Holds the energy purchase window's widgets, assigned by UI_BuyEnergyBinder in OnInit. They are a
 * quantity input with min, minus, max and plus buttons, before and after counts, and return and
 * buy buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_BuyEnergy window: the fields its binder fills.</summary>
public class UI_BuyEnergyController : UIWindow
{
    public Image Image_BG;
    public TMP_Text Text_Title;
    public TMP_Text Text_Currency;
    public Button Button_Close;
    public Image Image_DetailBG;
    public TMP_Text Text_Detail;
    public Image Image_BtnBar;
    /// <summary>
    /// Despite its Text prefix this is a TMP_InputField, so the quantity entered is read as a
    /// string from its text.
    /// </summary>
    public TMP_InputField Text_NumInputField;
    public Button Button_Min;
    public Image Image_Min;
    public TMP_Text Text_Min;
    public Button Button_Minus;
    public Button Button_Max;
    public Image Image_Max;
    public TMP_Text Text_Max;
    public Button Button_Plus;
    public Image Image_ItemBG;
    public Image Image_ItemRect;
    public Image Image_MovePoint;
    public Image Image_Arrow;
    public TMP_Text Text_NowCount;
    public TMP_Text Text_AfterCount;
    public Button Button_Return;
    public TMP_Text Text_Return;
    public Button Button_Buy;
    public TMP_Text Text_Buy;

    protected override void OnInit()
    {
        UI_BuyEnergyBinder.GetComponents(this);
    }
}
