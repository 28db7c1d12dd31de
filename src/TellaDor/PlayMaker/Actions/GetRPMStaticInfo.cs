/*
 * Copies the red, orange and green rpm range origins from the vehicle's static settings into three
 * float variables. DoGetRPMInfo runs from the vehicle-ready subscription, on entry and, with
 * everyFrame, on each update.
 */
using HutongGames.PlayMaker;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets rpm data from vehicle static info and store it in a Float Variable")]
	public class GetRPMStaticInfo : FsmStateAction
	{
		private IVehicleService _vehicleService;
        private IVehicle _query;

		public FsmFloat RPMRedZone;

		public FsmFloat RPMYellowZone;

		public FsmFloat RPMGreenZone;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
            _vehicleService.SubscribeVehicleReady(DoGetRPMInfo);
		}

		public override void OnEnter()
		{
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

		/// <summary>
		/// No readiness check is made, so StaticInfo and its MotorVehicle settings must be
		/// available whenever this runs.
		/// </summary>
		private void DoGetRPMInfo()
		{
            RPMRedZone.Value = _vehicleService.StaticInfo.MotorVehicle.SerializedSettings.rpmSettings.OriginRedRange;
			// The orange range is what feeds RPMYellowZone.
			RPMYellowZone.Value = _vehicleService.StaticInfo.MotorVehicle.SerializedSettings.rpmSettings.OriginOrangeRange;
			RPMGreenZone.Value = _vehicleService.StaticInfo.MotorVehicle.SerializedSettings.rpmSettings.OriginGreenRange;;
		}
	}
}
