/*
 * PlayMaker action, listed under "User Vehicle", that blocks or unblocks the vehicle's ramp from
 * the block flag, once in OnEnter or, with everyFrame, again on every OnUpdate so a changing
 * variable is followed.
 */
using HutongGames.PlayMaker;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.FSM
{
    [ActionCategory("User Vehicle")]
    public class BlockRamp : BaseVehicleAction<IRampControl>
    {
        [UIHint(UIHint.Variable)]
        public FsmBool block;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            block = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoBlock();
            // Without everyFrame the action finishes here and OnUpdate is never reached.
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            DoBlock();
        }

        void DoBlock()
        {
            if (block.Value)
            {
                component.Block();
            }
            else
            {
                component.Unblock();
            }
        }
    }
}
