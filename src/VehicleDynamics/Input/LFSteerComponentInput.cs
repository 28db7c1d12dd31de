using System;
using Rewired;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class LFSteerComponentInput : VehicleComponentInput<ILFSteer>
	{
#if INTERIOR_INPUTS_ACTIVE

		[Header("Babel input")]
		[ActionIdProperty(typeof(RewiredActions))]
		public int WheelAxis = 28;

		[Header("Editor input (joystick)")]
		[ActionIdProperty(typeof(RewiredActions))]
		public int WheelAxis_H = 443;

		[ActionIdProperty(typeof(RewiredActions))]
		public int WheelAxis_V = 444;

		[Header("Other settings")]
		[ActionIdProperty(typeof(RewiredActions))]
		public int WheelMode = 451;

		public float wheelMultiplier = 0.1f;

		private LateralForkliftWheelMode _forkLiftMode;
		private bool _mode360;
		private bool _prevMode360;
		private Vector2 _currentInput = new Vector2(0.0f, 0.0f);
		private Vector2 _lastInput = new Vector2(1.0f, 0.0f);

		[UnityEngine.Range(-1f, 1f)]
		public float manualWheel;

		[Inject]
		private void Construct(TellaDor.Configuration.IConfiguration configuration)
		{
			configuration.TryGetValue("Product_Forklift_WheelMode", out int mode);
			_forkLiftMode = (LateralForkliftWheelMode)mode;
			_lastInput = new Vector2(1.0f, 0.0f);
		}

		public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
		{
			base.Init(v, inputService);

			if (_forkLiftMode != LateralForkliftWheelMode.Mode_Standard)
			{
				_mode360 = !inputService.GetButton(WheelMode);
				_forkLiftMode = _mode360 ? LateralForkliftWheelMode.Mode_360 : LateralForkliftWheelMode.Mode_180;
			}

			component.WheelMode = _forkLiftMode;
		}

		public override void Update()
		{
			if (!isReady) return;

			if (_forkLiftMode == LateralForkliftWheelMode.Mode_Standard)
				Update_WheelMode();
			else
				Update_180_360_Mode();
		}

		private void Update_WheelMode()
		{
			float wheelAxis = -inputService.GetAxis(WheelAxis);
			component.WheelAngle = MathUtils.Scale(wheelAxis, -1.0f, 1.0f, 0.0f, -180f);
		}

		private void Update_180_360_Mode()
		{
			float wheelAngle = component.WheelAngle;

			if (!_mode360)
			{
				var min = -180.0f;
				var max = 0.0f;
				wheelAngle = Mathf.Clamp(wheelAngle, min, max);
				component.WheelAngle = wheelAngle;
			}

			_prevMode360 = _mode360;
			float deltaIncrement = 0.0f;
			component.DeltaAngle = 0f;

			var wheelAxis = -inputService.GetAxis(WheelAxis);

			deltaIncrement = CalculateBabelDeltaIncrement(wheelAxis);

			deltaIncrement *= wheelMultiplier;

			if (_mode360)
			{
				component.DeltaAngle = deltaIncrement;
				wheelAngle += deltaIncrement;
			}
			else
			{
				if ((wheelAngle + deltaIncrement <= 0.0f && wheelAngle + deltaIncrement >= -180.0f))
				{
					component.DeltaAngle = deltaIncrement;
					wheelAngle += deltaIncrement;
				}
			}

			component.WheelAngle = wheelAngle;
		}

		private float CalculateDeltaIncrement(float joystickH, float joystickV)
		{
			if (joystickH == 0.0f && joystickV == 0.0f)
				return 0.0f;

			_currentInput.x = joystickH;
			_currentInput.y = joystickV;
			float delta = Vector2.SignedAngle(_currentInput, _lastInput);
			_lastInput = _currentInput;
			return delta;
		}

		private float CalculateBabelDeltaIncrement(float wheel)
		{
			float angle = MathUtils.Scale(wheel, -1.0f, 1.0f, 0.0f, 360.0f);

			float joystickV = Mathf.Sin(angle * Mathf.Deg2Rad);
			float joystickH = Mathf.Cos(angle * Mathf.Deg2Rad);

			return CalculateDeltaIncrement(joystickH, joystickV);
		}

#endif
	}
}
