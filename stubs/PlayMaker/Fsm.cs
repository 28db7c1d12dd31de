// Stand-in for PlayMaker's Fsm, states and transitions: the active state's actions get OnEnter, OnUpdate, OnLateUpdate and OnExit, and events follow the transitions (stand-in, not the vendor's code).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class Fsm
    {
        public const string FinishedEvent = "FINISHED";

        public string Name = "FSM";
        public FsmVariables Variables = new FsmVariables();
        public List<FsmState> States = new List<FsmState>();
        public List<FsmTransition> GlobalTransitions = new List<FsmTransition>();
        public string ActiveStateName = string.Empty;
        public bool HandleLateUpdate;

        private MonoBehaviour owner;
        private bool started;
        private int transitionDepth;

        public GameObject GameObject => owner != null ? owner.gameObject : null;
        public FsmState ActiveState => States.FirstOrDefault(s => s.Name == ActiveStateName);

        public FsmState AddState(string name)
        {
            var state = new FsmState { Name = name };
            States.Add(state);
            // The first state added becomes the start state, whereas PlayMaker's Fsm keeps a
            // separate StartState setting.
            if (States.Count == 1) ActiveStateName = name;
            return state;
        }

        public void Init(MonoBehaviour owner)
        {
            this.owner = owner;
            TakeActions();
        }

        /// <summary>Takes the states' actions that are not yet its own (a copy of an action another FSM owns, as a cloned prefab would have), binds their named variables to this FSM's and wakes them.</summary>
        private void TakeActions()
        {
            foreach (var state in States)
                for (int i = 0; i < state.Actions.Count; i++)
                {
                    var action = state.Actions[i];
                    if (action.Fsm == this) continue;
                    if (action.Fsm != null)
                    {
                        var copy = (FsmStateAction)Activator.CreateInstance(action.GetType(), true);
                        Cloner.CopyFields(action, copy, null);
                        state.Actions[i] = action = copy;
                    }
                    action.Fsm = this;
                    action.State = state;
                    BindVariables(action);
                    action.Awake();
                }
        }

        private void BindVariables(FsmStateAction action)
        {
            foreach (var field in Cloner.SerializedFields(action.GetType()))
            {
                if (typeof(NamedVariable).IsAssignableFrom(field.FieldType))
                {
                    var value = (NamedVariable)field.GetValue(action);
                    var bound = value != null && !string.IsNullOrEmpty(value.Name) ? Variables.Find(value.Name) : null;
                    if (bound != null && field.FieldType.IsInstanceOfType(bound)) field.SetValue(action, bound);
                    else if (value == null && !field.FieldType.IsAbstract) field.SetValue(action, Activator.CreateInstance(field.FieldType));
                }
                else if (field.FieldType == typeof(FsmOwnerDefault) && field.GetValue(action) == null) field.SetValue(action, new FsmOwnerDefault());
            }
        }

        /// <summary>Takes the actions added since Init, preprocesses them all and enters the active (start) state.</summary>
        public void Start()
        {
            if (started) return;
            started = true;
            TakeActions();
            foreach (var action in States.SelectMany(s => s.Actions)) action.OnPreprocess();
            if (ActiveState != null) EnterState(ActiveState);
        }

        public void Update()
        {
            var state = ActiveState;
            if (!started || state == null) return;
            foreach (var action in state.Actions.ToList())
            {
                if (ActiveState != state) return;
                if (!action.Finished) action.OnUpdate();
            }
            CheckFinished(state);
        }

        public void LateUpdate()
        {
            var state = ActiveState;
            if (!started || !HandleLateUpdate || state == null) return;
            foreach (var action in state.Actions.ToList())
            {
                if (ActiveState != state) return;
                if (!action.Finished) action.OnLateUpdate();
            }
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null && !string.IsNullOrEmpty(fsmEvent.Name)) Event(fsmEvent.Name);
        }

        /// <summary>The target is this FSM.</summary>
        public void Event(FsmEventTarget eventTarget, FsmEvent fsmEvent) => Event(fsmEvent);

        public void Event(string eventName) => Transition(eventName);

        private void Transition(string eventName)
        {
            var from = ActiveState;
            var transition = GlobalTransitions.Concat(from?.Transitions ?? new List<FsmTransition>())
                .FirstOrDefault(t => t.EventName == eventName);
            var to = transition != null ? States.FirstOrDefault(s => s.Name == transition.ToState) : null;
            if (to == null) return;
            if (transitionDepth > 100)
            {
                Debug.LogError("Fsm " + Name + ": loop of transitions at event " + eventName);
                return;
            }
            transitionDepth++;
            try
            {
                if (started && from != null)
                    foreach (var action in from.Actions.ToList()) action.OnExit();
                ActiveStateName = to.Name;
                if (started) EnterState(to);
            }
            finally { transitionDepth--; }
        }

        private void EnterState(FsmState state)
        {
            state.FinishedSent = false;
            foreach (var action in state.Actions) action.Finished = false;
            foreach (var action in state.Actions.ToList())
            {
                if (ActiveState != state) return;
                action.OnEnter();
            }
            CheckFinished(state);
        }

        /// <summary>When every action of the state has finished, the state sends FINISHED once.</summary>
        private void CheckFinished(FsmState state)
        {
            if (ActiveState != state || state.FinishedSent || state.Actions.Any(a => !a.Finished)) return;
            state.FinishedSent = true;
            Transition(FinishedEvent);
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject?.Value;
        }

        public FsmBool GetFsmBool(string name) => Variables.Find(name) as FsmBool;
    }
}
