/*
 * Maps sixteen buttons to cargo load changes: fixed load percentages, quarter steps up or down,
 * and load position along the longitudinal, lateral and vertical axes. Init fetches the cargo
 * component and builds a dictionary from each action id to the call it triggers. Update then polls
 * every id each frame and runs the entry for any button pressed that frame. The action id fields
 * must all be distinct, because the dictionary is keyed by them.
 */
using System;
using System.Collections.Generic;
using Rewired;
using TellaDor.Services;
using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class CargoInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int weight0 = 154;
        [ActionIdProperty(typeof(RewiredActions))]
        public int weight25 = 155;
        [ActionIdProperty(typeof(RewiredActions))]
        public int weight50 = 156;
        [ActionIdProperty(typeof(RewiredActions))]
        public int weight75 = 157;
        [ActionIdProperty(typeof(RewiredActions))]
        public int weight100 = 158;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int increaseWeight = 351;
        [ActionIdProperty(typeof(RewiredActions))]
        public int decreaseWeight = 352;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLongitudinalFront = 159;
        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLongitudinalCenter = 161;
        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLongitudinalBack = 160;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLateralLeft = 162;
        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLateralRight = 163;
        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLateralCenter = 164;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoVerticalUp = 165;
        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoVerticalDown = 166;
        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoVerticalCenter = 167;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int viscosityLow = 168;
        [ActionIdProperty(typeof(RewiredActions))]
        public int viscosityMid = 170;
        [ActionIdProperty(typeof(RewiredActions))]
        public int viscosityHigh = 169;
        
        private ICargo cargo;
        /// <summary>
        /// Keyed by action id and rebuilt on every Init, so changing an id field after Init has no
        /// effect until the next Init.
        /// </summary>
        private Dictionary<int, Action> onPressedActions = new Dictionary<int, Action>();

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            cargo = v.GetInteriorComponent<ICargo>();
            InitDict();
        }

        private void InitDict()
        {
            // Dictionary.Add throws ArgumentException if two fields hold the same id, so a
            // duplicate mapping makes Init fail instead of one entry silently replacing another.
            onPressedActions = new Dictionary<int, Action>();
            onPressedActions.Add(weight0, () => cargo.SetLoadPercentage(0));
            onPressedActions.Add(weight25, () => cargo.SetLoadPercentage(0.25f));
            onPressedActions.Add(weight50, () => cargo.SetLoadPercentage(0.5f));
            onPressedActions.Add(weight75, () => cargo.SetLoadPercentage(0.75f));
            onPressedActions.Add(weight100, () => cargo.SetLoadPercentage(1f));
            
            // Steps are passed as signed increments of 0.25, so decrease reuses
            // IncreaseLoadPercentage with -0.25.
            onPressedActions.Add(increaseWeight, () => cargo.IncreaseLoadPercentage(0.25f));
            onPressedActions.Add(decreaseWeight, () => cargo.IncreaseLoadPercentage(-0.25f));
            
            // Longitudinal front maps to Superior and back maps to Inferior.
            onPressedActions.Add(cargoLongitudinalFront, () => cargo.SetLongitudinalPosition(Cargo.LoadPosition.Superior));
            onPressedActions.Add(cargoLongitudinalCenter, () => cargo.SetLongitudinalPosition(Cargo.LoadPosition.Middle));
            onPressedActions.Add(cargoLongitudinalBack, () => cargo.SetLongitudinalPosition(Cargo.LoadPosition.Inferior));
            
            // Lateral left maps to Inferior and right maps to Superior.
            onPressedActions.Add(cargoLateralLeft, () => cargo.SetLateralPosition(Cargo.LoadPosition.Inferior));
            onPressedActions.Add(cargoLateralRight, () => cargo.SetLateralPosition(Cargo.LoadPosition.Superior));
            onPressedActions.Add(cargoLateralCenter, () => cargo.SetLateralPosition(Cargo.LoadPosition.Middle));
            
            onPressedActions.Add(cargoVerticalUp, () => cargo.SetVerticalPosition(Cargo.LoadPosition.Superior));
            onPressedActions.Add(cargoVerticalDown, () => cargo.SetVerticalPosition(Cargo.LoadPosition.Inferior));
            onPressedActions.Add(cargoVerticalCenter, () => cargo.SetVerticalPosition(Cargo.LoadPosition.Middle));
        }

        public override void Update()
        {
            // Without a cargo component, none of the cargo controls are polled.
            if (cargo != null)
                SetWeight();
        }

        private void SetWeight()
        {
            // Every id is checked in this fixed order, so several presses in one frame all apply,
            // each acting on the result of the ones before it. For example, weight50 then
            // increaseWeight calls SetLoadPercentage(0.5) followed by
            // IncreaseLoadPercentage(0.25).
            CheckWeightInput(weight0);
            CheckWeightInput(weight25);
            CheckWeightInput(weight50);
            CheckWeightInput(weight75);
            CheckWeightInput(weight100);
            CheckWeightInput(increaseWeight);
            CheckWeightInput(decreaseWeight);
            CheckWeightInput(cargoLongitudinalFront);
            CheckWeightInput(cargoLongitudinalCenter);
            CheckWeightInput(cargoLongitudinalBack);
            CheckWeightInput(cargoLateralLeft);
            CheckWeightInput(cargoLateralRight);
            CheckWeightInput(cargoLateralCenter);
            CheckWeightInput(cargoVerticalUp);
            CheckWeightInput(cargoVerticalDown);
            CheckWeightInput(cargoVerticalCenter);
        }

        private void CheckWeightInput(int actionId)
        {
            if (!IsButtonDown(actionId)) return;
            // The indexer throws KeyNotFoundException for an id that is not in the dictionary,
            // which can only happen if an id field changed after Init.
            onPressedActions[actionId].Invoke();
        }
        
        public override bool IsReady()
        {
            // Readiness latches: once the cargo component has been found, it stays true without
            // further checks.
            if (!isReady)
            {
                isReady = cargo.IsNotNull() && cargo.IsNotNull();
            }
            return isReady;
        }
    }
}
