using Rewired;
using UnityEngine;
 
namespace VehicleDynamics.Input
{
	public class MotograderMainControlsInput : VehicleComponentInput<IMotograder>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int ArticulationId = 540;

		[ActionIdProperty(typeof(RewiredActions))]
		public int ArticulationAutoCenterId = 549;

		[ActionIdProperty(typeof(RewiredActions))]
		public int FrontWheelsLeanId = 541;

		[ActionIdProperty(typeof(RewiredActions))]
		public int LeftLiftCylinder = 543;

		[ActionIdProperty(typeof(RewiredActions))]
		public int RightLiftCylinder = 544;

		[ActionIdProperty(typeof(RewiredActions))]
		public int DrawbarShift = 545;

		[ActionIdProperty(typeof(RewiredActions))]
		public int CircleRotation = 546;

		[ActionIdProperty(typeof(RewiredActions))]
		public int MoldboardTip = 547;

		[ActionIdProperty(typeof(RewiredActions))]
		public int MoldboardSideShift = 548;

		[ActionIdProperty(typeof(RewiredActions))]
		public int RipperLift = 292;

		[ActionIdProperty(typeof(RewiredActions))]
		public int blockingInputsId = 539;

		private IRipper ripperComponent;
		private IEngine _engine;

		public override void Update()
		{
			bool blockingInputs = inputService.GetButton(blockingInputsId);

			component.InputsBlocked = blockingInputs;

			if (blockingInputs || !_engine.IsWorking()) return;

			float articulationInput = inputService.GetAxis(ArticulationId);
			float frontWheelsLeanInput = inputService.GetAxis(FrontWheelsLeanId);
			bool articulationAutoCenterInput = inputService.GetButton(ArticulationAutoCenterId);
			float leftLiftCylinderInput = inputService.GetAxis(LeftLiftCylinder);
			float rightLiftCylinderInput = inputService.GetAxis(RightLiftCylinder);
			float drawbarShiftInput = inputService.GetAxis(DrawbarShift);
			float circleRotationInput = inputService.GetAxis(CircleRotation);
			float tipMoldboardInput = inputService.GetAxis(MoldboardTip);
			float shiftMoldboardInput = inputService.GetAxis(MoldboardSideShift);
			float liftRipperInput = inputService.GetAxis(RipperLift);

			component.SetArticulationInput(articulationInput);
			component.SetFrontWheelsLeanInput(frontWheelsLeanInput);
			component.SetArticulationAutoCenterInput(articulationAutoCenterInput);
			component.SetLeftLiftCylinderInput(leftLiftCylinderInput);
			component.SetRightLiftCylinderInput(rightLiftCylinderInput);
			component.SetDrawbarShiftInput(drawbarShiftInput);
			component.SetCircleRotationInput(circleRotationInput);
			component.SetMoldboardTipInput(tipMoldboardInput);
			component.SetMoldboardSideShiftInput(shiftMoldboardInput);
			ripperComponent.SetLiftInput(liftRipperInput);
		}

		public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
		{
			base.Init(v, inputService);
			this.ripperComponent = v.GetInteriorComponent<IRipper>();
			_engine = v.GetInteriorComponent<IEngine>();
		}

#endif
	}
}
