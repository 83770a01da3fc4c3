/*
 * Loads level UI asynchronously and reports an E_LoadingResult outcome.
 */
using Cysharp.Threading.Tasks;
using Gameplay.SubSystems;

namespace Gameplay.Level
{
    public interface ILevelUILoading
    {
        public UniTask<E_LoadingResult> LoadLevelUI();
    }
}
