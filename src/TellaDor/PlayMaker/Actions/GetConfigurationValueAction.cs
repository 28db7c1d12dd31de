/*
 * PlayMaker actions for settings and simulator modes: one copies a configuration value by key into
 * an FSM string, the others branch on instructor or replay mode. Their dependencies arrive through
 * Zenject property and field injection.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using TellaDor.Configuration;
using Zenject;
using TellaDor.SimulatorModes;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class BaseConfigurationAction : FsmStateAction
    {
        [Inject]
        protected IConfiguration Configuration { get; set; }
    }

    [ActionCategory("JALTALOR Configuration")]
    public class GetConfigurationValueAction : BaseConfigurationAction
    {
        public string configurationKey;

        public FsmString storeConfigurationValueIn;

        public override void OnEnter()
        {
            string value;
            // The TryGetValue result is not checked; the FSM string receives whatever the call
            // writes out.
            this.Configuration.TryGetValue(this.configurationKey, out value);
            this.storeConfigurationValueIn.Value = value;

            Finish();
        }
    }

    [ActionCategory("JALTALOR Configuration")]
    public class IsPIAction : FsmStateAction
    {
        [Inject]
        private ISimulatorModes mode;

        public FsmEvent IsPIEvent;
        public FsmEvent IsNotPiEvent;

        public override void OnEnter()
        {
            // The two checks are independent: when neither mode holds no event is sent, and when
            // both hold both events are raised.
            if (mode.IsInstructorMode())
                Fsm.Event(IsPIEvent);
            if (mode.IsSimulationMode())
                Fsm.Event(IsNotPiEvent);

            Finish();
        }
    }

    [ActionCategory("JALTALOR Configuration")]
    public class IsReplayAction : FsmStateAction
    {
        [Inject]
        private ISimulatorModes simMode;

        public FsmEvent IsReplayEvent;
        public FsmEvent IsNotReplayEvent;

        public override void OnEnter()
        {
            // Exactly one of the two events is sent.
            if (simMode.IsReplayMode())
                Fsm.Event(IsReplayEvent);
            else
                Fsm.Event(IsNotReplayEvent);
            Finish();
        }
    }
}
