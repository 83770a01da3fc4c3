namespace Gameplay.Scene
{
    /// <summary>Which scene the game shows (the main town, the PvP map ...).</summary>
    public class GameSceneManager : Singlenton<GameSceneManager>
    {
        public E_SceneType CurSceneType { get; private set; } = E_SceneType.MainScene;

        public void ChangeScene(E_SceneType type) => CurSceneType = type;
    }
}
