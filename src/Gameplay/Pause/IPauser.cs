/*
 * Pause participant: Init, per-tick LogicUpdate, an isEffect flag and a removal check.
 */
namespace Gameplay.Pause
{
    public interface IPauser
    {
        public void Init();
        public void LogicUpdate(float dt);
        public bool isEffect { set; get; }

        public bool IsNeedRemove();
    }
}
