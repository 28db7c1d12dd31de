using System;
using Rewired;
using UnityEngine;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class StabilizersInput : VehicleComponentInput<IStabilizers>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int stabilizerLeftUpInputID = 271;

		[ActionIdProperty(typeof(RewiredActions))]
		public int stabilizerLeftDownInputID = 272;

		[ActionIdProperty(typeof(RewiredActions))]
		public int stabilizerRightUpInputID = 276;

		[ActionIdProperty(typeof(RewiredActions))]
		public int stabilizerRightDownInputID = 277;

		public override void Update()
		{
			float rightValue = GetInput(stabilizerRightUpInputID, stabilizerRightDownInputID);
			component.SetRightInput(rightValue);

			float leftValue = GetInput(stabilizerLeftUpInputID, stabilizerLeftDownInputID);
			component.SetLeftInput(leftValue);
		}

		private float GetInput(int actionIdUp, int actionIdDown)
		{
			if (inputService.GetButton(actionIdUp))
				return -1.0f;
			else if (inputService.GetButton(actionIdDown))
				return 1.0f;
			else
				return 0.0f;
		}

#endif
	}
}
