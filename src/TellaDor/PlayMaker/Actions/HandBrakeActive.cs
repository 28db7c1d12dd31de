/*
 * Stores whether the main vehicle's input reports the handbrake as engaged in HanbrakeOn, once on
 * entry or every frame. OnVehicleReady caches both the dynamics and its vehicle input component.
 * Working reads only after that callback and while the service reports ready.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("is the motor working")]
	public class HandBrakeActive : FsmStateAction
	{
		private IVehicleService vehicleService;
        private IVehicle query;
        private IVehicleInput vehicleInput;
        public FsmBool HanbrakeOn;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			this.vehicleService = vehicleService;
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
		}

		void OnVehicleReady()
		{
			query = vehicleService.MainVehicle.Dynamics;
            vehicleInput = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
		}

		public override void OnEnter()
		{
			Working();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			Working();
		}

		private void Working()
		{
            // query is assigned in the same callback as vehicleInput, so a non-null query means
            // vehicleInput has been looked up.
            if (query.IsNotNull() && vehicleService.IsServiceReady)
			{
                HanbrakeOn.Value = vehicleInput.IsHandbrake();
            }
		}
	}
}
