using System;
using System.Collections.Generic;
using Rewired;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The transfer box lever: each range button asks the transfer box for its range and centre
    /// differential ratio, which the box engages once the vehicle allows it.
    /// </summary>
    [Serializable]
    public class TransferBoxInput : VehicleComponentInput<TransferBoxComponent>
    {
        /// <summary>
        /// Numbered as the dashboard shows them: 0 low, 1 neutral, 2 high.
        /// </summary>
        public enum InputType
        {
            LOW,
            NEUTRAL,
            HIGH
        }

        [Serializable]
        public class Range
        {
            public InputType type;
            [ActionIdProperty(typeof(RewiredActions))]
            public int actionId;
            public float gearsRatio = 1f;
        }

        public List<Range> ranges = new List<Range>();

        public override void Update()
        {
            if (component == null) return;
            foreach (var range in ranges)
            {
                if (IsButtonDown(range.actionId))
                {
                    component.SetGearsRatio(range.gearsRatio, range.type);
                    break;
                }
            }
        }
    }
}
