using TellaDor.Services;
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using Zenject;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class LFBrakeActuatorInput : VehicleComponentInput<IVehicleBrakes>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int BrakeAxis = 0;

		[ActionIdProperty(typeof(RewiredActions))]
		public int HandBrakeAxis = 29;

		[ActionIdProperty(typeof(RewiredActions))]
		public int DeadMan = 450;

		[ActionIdProperty(typeof(RewiredActions))]
		public int Throttle = 26;

		[ActionIdProperty(typeof(RewiredActions))]
		public int EmergencyStopInputAction = 452;

		private bool _automaticHandBrakeOn = true;

		[Inject] private ICoroutineService _coroutineService;

		private bool _deadmanPressed;
		private bool _checkingAutoHandBrake;

		public override void Init(IVehicle v, IInputService input)
		{
			base.Init(v, input);
			_automaticHandBrakeOn = true;
		}

		public override void Update()
		{
			if (!isReady || !_coroutineService.IsServiceReady)
				return;

			float normalizedBrakeTorque = inputService.GetAxis(BrakeAxis);
			float normalizedHandBrakeTorque = inputService.GetAxis(HandBrakeAxis);
			_deadmanPressed = inputService.GetButton(DeadMan);

			bool emergencyStop = inputService.GetButton(EmergencyStopInputAction);
			float throttle = inputService.GetAxis(Throttle);

			// Automatic handbrake
			if (_deadmanPressed)
			{
				if (!_checkingAutoHandBrake)
				{
					_coroutineService.StartCoroutine(this, EnableAutomaticHandBrake());
					_checkingAutoHandBrake = true;
				}
			}
			else if (throttle > 0.3f)
			{
				_automaticHandBrakeOn = false;
			}


			var normalizedDeadMan = _deadmanPressed ? 0.50f : 0;
			var idleEngagement = Math.Abs(throttle) < 0.05f ? 0.3f : 0;
			var emergencyStopInput = emergencyStop ? 1.0f : 0;

			component.NormalizedHandBrakeTorque = normalizedHandBrakeTorque;
			component.NormalizedBrakeTorque = Mathf.Max(normalizedBrakeTorque, normalizedDeadMan, idleEngagement, emergencyStopInput);
			component.HandBrakeEngaged = normalizedHandBrakeTorque > 0 || _automaticHandBrakeOn;
		}

		private IEnumerator<float> EnableAutomaticHandBrake()
		{
			yield return CoroutineUtils.WaitForSeconds(2);
			_automaticHandBrakeOn = _deadmanPressed || _automaticHandBrakeOn;
			_checkingAutoHandBrake = false;
		}

		public override void Dispose()
		{
			base.Dispose();
			_coroutineService.StopCoroutine(this, EnableAutomaticHandBrake());
		}

#endif
	}
}
