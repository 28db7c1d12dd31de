/*
 * Drives the front bucket with one signed value built from two axes: open minus close. Both fully
 * pressed give 0, and open alone at 0.6 gives 0.6.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ExcavatorLoaderInput : VehicleComponentInput<IExcavatorOpenableBucket>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int openBucketId = 503;

        [ActionIdProperty(typeof(RewiredActions))]
        public int closeBucketId = 504;

        public override void Update()
        {
            var value = inputService.GetAxis(openBucketId) - inputService.GetAxis(closeBucketId);

            component.SetFrontBucketInput(value);
        }
    }
}
