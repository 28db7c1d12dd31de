/*
 * PlayMaker action that copies the ramp's fully retracted and fully extended flags into FsmBool
 * variables, once on entry or every frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.FSM
{
    [ActionCategory("User Vehicle")]
    public class GetRampValues : BaseVehicleAction<IRampControl>
    {
        [UIHint(UIHint.Variable)]
        public FsmBool isFullyRetracted;
        [UIHint(UIHint.Variable)]
        public FsmBool isFullyExtended;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            isFullyRetracted = null;
            isFullyExtended = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoGetValues();
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            DoGetValues();
        }

        void DoGetValues()
        {
            // Each store is optional: an unassigned variable is skipped, so the action can read
            // just one of the two flags.
            if (isFullyRetracted != null)
            {
                isFullyRetracted.Value = component.IsFullyRetracted;
            }
            if (isFullyExtended != null)
            {
                isFullyExtended.Value = component.IsFullyExtended;
            }
        }
    }
}
