using System.Collections.Generic;

namespace Gameplay
{
    /// <summary>
    /// A state of a state machine: entered with the state it comes from, run each tick until it
    /// sets isFinished with the id of the next state, and left with the state that follows.
    /// _OnPreCheck runs at the start of every tick and may end the state before _OnRunning.
    /// </summary>
    public abstract class NBaseState
    {
        public readonly int id;
        public bool isFinished;
        public int nextState;
        public float passTime;
        public float deltaTime;

        protected NBaseState(int id) { this.id = id; }

        public virtual void Run(float dt)
        {
            deltaTime = dt;
            passTime += dt;
            _OnPreCheck();
            if (!isFinished) _OnRunning();
        }

        internal void Enter(NBaseState fromState, object param)
        {
            isFinished = false;
            nextState = 0;
            passTime = 0;
            deltaTime = 0;
            _OnEnter(fromState, param);
        }

        internal void Exit(NBaseState toState, object param) => _OnExit(toState, param);

        protected virtual void _OnPreCheck() { }
        protected virtual void _OnEnter(NBaseState exitState, object param) { }
        protected virtual void _OnRunning() { }
        protected virtual void _OnExit(NBaseState exitState, object param) { }
    }

    /// <summary>
    /// Runs one state at a time; a finished state hands over to its nextState within the same
    /// tick (at most a few hand-overs, so two states that finish at once cannot loop forever).
    /// </summary>
    public class NFsm
    {
        readonly Dictionary<int, NBaseState> _states = new Dictionary<int, NBaseState>();
        public NBaseState currentState { get; private set; }

        public void AddState(NBaseState state) => _states[state.id] = state;

        public void ChangeState(int stateId, object param = null)
        {
            if (!_states.TryGetValue(stateId, out var next))
            {
                DebugUtil.LogError("state {0} is not in the machine", stateId);
                return;
            }
            var prev = currentState;
            prev?.Exit(next, param);
            currentState = next;
            next.Enter(prev, param);
        }

        public void Run(float dt)
        {
            if (currentState == null) return;
            if (!currentState.isFinished) currentState.Run(dt);
            for (int i = 0; i < 4 && currentState.isFinished; i++) ChangeState(currentState.nextState);
        }
    }
}
