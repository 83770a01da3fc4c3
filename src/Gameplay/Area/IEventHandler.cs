/*
 * Contract for objects that register, unregister and dispose of their event subscriptions.
 */
namespace Gameplay.Area
{
    public interface IEventHandler
    {
        void RegisterEvents();
        void UnregisterEvents();
        void Dispose();
    }
}
