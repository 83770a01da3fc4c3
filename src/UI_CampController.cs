
/// <summary>The UI_Camp window: the fields its binder fills.</summary>
public class UI_CampController : UIWindow
{
    protected override void OnInit()
    {
        UI_CampBinder.GetComponents(this);
    }
}
