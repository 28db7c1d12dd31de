using System;
using UnityEngine;
using TellaDor.Services;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class InchingPedalComponentInput : VehicleComponentInput<IInchingPedal>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int InchingPedalInput = 439;

		public override void Init(IVehicle v, IInputService input)
		{
			base.Init(v, input);
		}

		public override void Update()
		{
			if ( !isReady ) return;
			component.InchingPedalValue = inputService.GetAxis(InchingPedalInput);
		}

#endif
	}
}
