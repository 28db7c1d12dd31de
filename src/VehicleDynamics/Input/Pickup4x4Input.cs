using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class Pickup4x4Input : VehicleComponentInput<ITransfer>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int trans1 = 264;

		[ActionIdProperty(typeof(RewiredActions))]
		public int trans2 = 265;

		[ActionIdProperty(typeof(RewiredActions))]
		public int rdlock = 67;

		[ActionIdProperty(typeof(RewiredActions))]
		public int rotaryLights = 447;

		[ActionIdProperty(typeof(RewiredActions))]
		public int chains = 266;

		public override void Update()
		{
			component.SetTransferInput(GetTransferStatus());
			component.SetDifferentialBlock(inputService.GetButton(rdlock));

			if (inputService.GetButtonDown(chains))
			{
				SetChains();
			}
		}

		private TransferState GetTransferStatus()
		{
			bool trans1Pressed = inputService.GetButton(trans1);
			bool trans2Pressed = inputService.GetButton(trans2);


			if (trans1Pressed == false)
			{
				if (trans2Pressed == false)
				{
					component.SetTwoH(true);
					component.SetFourH(false);
					component.SetFourL(false);
					return TransferState.TwoH;
				}
				else
				{
					component.SetTwoH(false);
					component.SetFourH(false);
					component.SetFourL(true);
					return TransferState.FourL;
				}
			}
			else
			{
				component.SetTwoH(false);
				component.SetFourH(true);
				component.SetFourL(false);
				return TransferState.FourH;
			}
		}

		private void SetChains()
		{
			component.SetChains();
		}

#endif
	}
}
