using Cysharp.Threading.Tasks;

/// <summary>The scenes shown behind windows: the one drawn into textures (team previews) is unloaded here.</summary>
public partial class GameSceneHelper : Singlenton<GameSceneHelper>
{
    public UniTask UnLoadSceneForRt()
    {
        TeamEditManager.Instance.CompulsoryReleasePreviewNode();
        return UniTask.CompletedTask;
    }

    public UniTask UnloadSceneForUIView() => UnLoadSceneForRt();
}
