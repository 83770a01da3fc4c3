/// <summary>
/// Base for sign objects, optionally holding a private sign id.
/// </summary>
public class SignObjBase
{
    private int _signId;


    protected SignObjBase(int signId)
    {
        _signId = signId;
    }

    protected SignObjBase()
    {
    }
}
