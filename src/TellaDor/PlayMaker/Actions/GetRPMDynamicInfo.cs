/*
 * Copies the engine's current Rpm() into CurrentRPM, once on entry or every frame, taking the
 * engine from the vehicle-ready callback. Nothing is written before the engine is known, so
 * CurrentRPM keeps its previous value instead of becoming 0.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets rpm data from vehicle's engine and store it in a Float Variable")]
	public class GetRPMDynamicInfo : FsmStateAction
	{
		private IVehicleService _vehicleService;
		private IEngine _query;

		public FsmFloat CurrentRPM;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
            _vehicleService = vehicleService;
            _vehicleService.SubscribeVehicleReady(() => {
                _query = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            });
                
		}

		public override void OnEnter()
		{
            if (_query != null)
                DoGetRPMInfo();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetRPMInfo();
		}

		private void DoGetRPMInfo()
		{
            // OnUpdate relies on this check alone to avoid reading through a null engine before
            // the vehicle is ready.
            if (_query != null)
			    CurrentRPM.Value = _query.Rpm();
		}
	}
}
