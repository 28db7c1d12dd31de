using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// A single button puts the kickstand down or takes it up.
    /// </summary>
    [Serializable]
    public class kickstandInput : VehicleComponentInput<IKickstand>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int kickstandButton;

        public override void Update()
        {
            if (component != null && IsButtonDown(kickstandButton))
                component.Mount(!component.IsMounted);
        }
    }
}
