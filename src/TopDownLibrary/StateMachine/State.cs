/*
 * Base state keyed by an immutable Id, which StateMachine uses as its lookup key; subclasses
 * implement enter, per-tick and exit hooks.
 */
namespace TopDownLibrary.StateMachine
{
    public abstract class State<T>
    {
        public State(string stateId)
        {
            Id = stateId;
        }
        
        public string Id { get; }

        public abstract void OnEnter(StateMachine<T> machine);
        public abstract void OnUpdate(StateMachine<T> machine);
        public abstract void OnExit(StateMachine<T> machine);
    }
}
