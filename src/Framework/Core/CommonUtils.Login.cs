using Cysharp.Threading.Tasks;

public partial class CommonUtils
{
    /// <summary>Closes the window with its scene (the window and its objects are destroyed).</summary>
    public static UniTask CloseUIWithScene(string windowName)
    {
        UIManager.Instance.CloseWindow(windowName);
        return UniTask.CompletedTask;
    }
}
