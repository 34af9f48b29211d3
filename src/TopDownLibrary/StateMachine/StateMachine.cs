/*
 * Holds an owner and a set of states keyed by Id, with one current state that receives the
 * per-frame OnUpdate call; nothing runs until SetState is first called.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TopDownLibrary.StateMachine
{
    public abstract class StateMachine<T>
    {
        public T Owner { get; }
        public int StateCount => _states.Count;
        private State<T> _current;
        public System.Action<State<T>> OnStateChanged;

        protected Dictionary<string, State<T>> _states = new();

        public StateMachine(T owner)
        {
            Owner = owner;
        }

        public void OnUpdate()
        {
            _current?.OnUpdate(this);
        }

        public void AddState(State<T> state)
        {
            // Dictionary.Add throws on a second state with the same Id.
            _states.Add(state.Id, state);
        }

        public void SetState(State<T> state)
        {
            if (state == null)
            {
                Debug.LogError("Target state is null!");
                return;
            }

            // Order matters: the old state exits, the new one becomes current and is announced to
            // listeners, and only then enters, so OnStateChanged subscribers see it before OnEnter
            // runs; passing the current state again exits and re-enters it.
            _current?.OnExit(this);
            _current = state;
            OnStateChanged?.Invoke(_current);
            Debug.Log("New State: " + state.Id);
            _current?.OnEnter(this);
        }

        public void SetState(string id)
        {
            SetState(GetState(id));
        }

        public void SetState(int index)
        {
            SetState(GetState(index));
        }

        public State<T> GetState(string id)
        {
            return _states[id];
        }

        public State<T> GetState(int index)
        {
            // The index follows the dictionary's enumeration order, which the type does not
            // promise to match insertion order.
            return _states.ElementAt(index).Value;
        }

        public State<T> GetCurrentState()
        {
            return _current;
        }

        public void Abort()
        {
            _current?.OnExit(this);
            // The exited state is dropped with the rest, so OnUpdate and the next SetState don't
            // reach it again.
            _current = null;
            _states.Clear();
        }

        protected virtual State<T> GetInitialState()
        {
            return GetState(0);
        }
    }
}
