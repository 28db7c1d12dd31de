using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class RigidFrameHaulerInput : VehicleComponentInput<IDumper>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int dumpUpId = 507;

		[ActionIdProperty(typeof(RewiredActions))]
		public int dumpDownId = 508;

		[ActionIdProperty(typeof(RewiredActions))]
		public int fixDumpPosId = 509;

		[ActionIdProperty(typeof(RewiredActions))]
		public int floatingDumpId = 497;

		public float dumpUpSpeed = 1f;

		public float dumpDownSpeed = 1f;

		public override void Update()
		{
			var dumpUp = inputService.GetButton(dumpUpId);
			var dumpDown = inputService.GetButton(dumpDownId);
			var fixedDump = inputService.GetButton(fixDumpPosId);
			var floatingDump = inputService.GetButton(floatingDumpId);

			component.FixedDump = fixedDump;
			component.FloatingDump = floatingDump;
			component.IsDumpGoingDown = dumpDown;
			component.IsDumpGoingUp = dumpUp;

			if (dumpUp)
			{
				component.SetDumpInput(dumpUpSpeed);
			}
			else if (dumpDown | floatingDump)
			{
				component.SetDumpInput(-dumpDownSpeed);
			}
			else
				component.SetDumpInput(0f);
		}

#endif
	}
}
