/*
 * PlayMaker action that blocks or unblocks one door of the component's door collection, picked by
 * doorIndex; OnEnter applies it once and finishes unless everyFrame is set, in which case OnUpdate
 * reapplies it each frame.
 */
using HutongGames.PlayMaker;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.FSM
{
    public class BlockDoor : BaseVehicleAction<IDoorCollection>
    {
        [UIHint(UIHint.Variable)]
        public FsmInt doorIndex;
        [UIHint(UIHint.Variable)]
        public FsmBool block;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            doorIndex = null;
            block = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoBlockDoor();
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            DoBlockDoor();
        }

        void DoBlockDoor()
        {
            // Block and Unblock take the same door index; the flag only decides which of the two
            // is called.
            if (block.Value)
                component.Block(doorIndex.Value);
            else
                component.Unblock(doorIndex.Value);
        }
    }
}
