/*
 * PlayMaker action that asks the door collection for the door nearest the origin position and
 * stores that door's index in doorIndex; it runs once on entry or, with everyFrame, each frame so
 * the result tracks a moving origin.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.FSM
{
    public class GetClosestDoor : BaseVehicleAction<IDoorCollection>
    {
        [RequiredField]
        public FsmVector3 origin;
        [HutongGames.PlayMaker.Tooltip("Repeat every frame.")]
        public bool everyFrame;

        [ActionSection("Store")]
        [UIHint(UIHint.Variable)]
        public FsmInt doorIndex;

        public override void Reset()
        {
            origin = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoGetClosest();
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            DoGetClosest();
        }

        void DoGetClosest()
        {
            Vector3 pos = origin.Value;
            int closestIndex;
            Door closestDoor;
            // Only the index is kept; the Door returned alongside it is discarded.
            component.GetClosestDoor(pos, out closestIndex, out closestDoor);
            doorIndex.Value = closestIndex;
        }
    }
}
