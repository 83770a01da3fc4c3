/*
 * Disposable system with an async UniTask init and a per-tick update taking dt.
 */
using System;
using Cysharp.Threading.Tasks;

namespace Gameplay.LegionPve
{
    public interface ILegionPveSystem: IDisposable
    {
        UniTask InitSystem();

        void UpdateSystem(float dt);
    }
}
