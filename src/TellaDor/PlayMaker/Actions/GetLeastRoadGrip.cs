/*
 * Finds the lowest ground grip among the main vehicle's wheels and stores it in LeastRoadGrip,
 * once on entry or every frame. The dynamics are cached by the vehicle-ready callback, and nothing
 * is written before then.
 */
using HutongGames.PlayMaker;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets the least of the road grips and store it in a Float Variable")]

	public class GetLeastRoadGrip : FsmStateAction
	{
		private IVehicle query;

		public FsmFloat LeastRoadGrip;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			vehicleService.SubscribeVehicleReady(() => {
                query = vehicleService.MainVehicle.Dynamics;
            });
		}

		public override void OnEnter()
		{
			DoGetGrip();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetGrip();
		}

		private void DoGetGrip()
		{
			// Starting at 1 caps the result at 1, and a vehicle with no wheel states yields 1.
			float worstGrip = 1.0f;

            if (query.IsNull())
            {
                return;
            }

            foreach (var wheelState in query.Wheels.WheelStates())
            {
                // A wheel in the air or without a ground material counts as 1, so it never lowers
                // the result. For example, grips 0.8, airborne and 0.6 give 0.6.
                float currentGrip = 1.0f;
                if (wheelState.groundMaterial.IsNotNull() && wheelState.grounded)
                {
                    currentGrip = wheelState.groundMaterial.grip;
                }
                worstGrip = currentGrip < worstGrip ? currentGrip : worstGrip;
            }

            LeastRoadGrip.Value = worstGrip;
		}
    }
}
