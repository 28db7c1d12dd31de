/*
 * PlayMaker action that writes whether the door at doorIndex is open into the open variable, once
 * in OnEnter or on every OnUpdate when everyFrame is set.
 */
using HutongGames.PlayMaker;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.FSM
{
    public class IsDoorOpen : BaseVehicleAction<IDoorCollection>
    {
        [UIHint(UIHint.Variable)]
        public FsmInt doorIndex;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;
        [UIHint(UIHint.Variable)]
        [ActionSection("Store")]
        public FsmBool open;

        public override void Reset()
        {
            doorIndex = null;
            open = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoIsOpen();
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            DoIsOpen();
        }

        void DoIsOpen()
        {
            // The index is read from doorIndex at each call, so changing that variable while
            // everyFrame runs switches which door is reported.
            open.Value = component.IsOpen(doorIndex.Value);
        }
    }
}
