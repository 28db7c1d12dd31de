using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class LoaderInput : VehicleComponentInput<IWheelLoader>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int bucketId = 253;

		[ActionIdProperty(typeof(RewiredActions))]
		public int boomId = 252;

		public override void Update()
		{
			var boom = inputService.GetAxis(boomId);
			component.SetBoomInput(boom);
			var bucket = inputService.GetAxis(bucketId);
			component.SetBucketInput(bucket);
		}

#endif
	}
}
