
/// <summary>The UI_VehiclePartTreeDetail window: the fields its binder fills.</summary>
public class UI_VehiclePartTreeDetailController : UIWindow
{
    protected override void OnInit()
    {
        UI_VehiclePartTreeDetailBinder.GetComponents(this);
    }
}
