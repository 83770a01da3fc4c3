namespace Gameplay.FirstTimeFlow
{
    /// <summary>A step of the first-time flow.</summary>
    public abstract class FirstTimeFlowStep
    {
        public E_FirstTimeFlow Step { get; }

        protected FirstTimeFlowStep(E_FirstTimeFlow step) { Step = step; }

        public abstract void Run();
    }
}
