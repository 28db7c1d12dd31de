/*
 * Each frame, a repair-all button and a configurable list of buttons, each tied to a breakdown id,
 * drive the breakdown controller.
 */
using System;
using System.Collections.Generic;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BreakdownInput : VehicleComponentInput<IBreakdownController>
    {
        [Serializable]
        public class Element
        {
            [ActionIdProperty(typeof(RewiredActions))]
            public int actionId;
            public Id breakdownId;
        }

        [ActionIdProperty(typeof(RewiredActions))]
        public int repairAll = 198;

        public List<Element> breakdownList;

        public override void Update()
        {
            if (IsButtonDown(repairAll))
                component.RepairAll();

            // The list must be set. A press toggles that breakdown, and repair-all runs first, so
            // a toggle pressed in the same frame still applies after the repair.
            foreach (var element in breakdownList)
            {
                if (IsButtonDown(element.actionId))
                    component.Toogle(element.breakdownId);
            }
        }
    }
}
