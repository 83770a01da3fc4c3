namespace Gameplay.Fight.ExtLogic
{
    /// <summary>Extra level logic run each battle tick until it sets needRemove.</summary>
    public abstract class BaseExtLogic
    {
        public bool needRemove;
        public void LogicUpdate(float dt) => _OnLogicUpdate(dt);
        protected virtual void _OnLogicUpdate(float dt) { }
    }
}
