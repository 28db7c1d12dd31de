/*
 * Each frame, translates held and newly pressed buttons into calls on the auto-speed component: a
 * three-way preselection switch, a floating-dump flag and two set/resume speed actions.
 */
using System;
using Rewired;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class AutoSpeedModeInput : VehicleComponentInput<IAutoSpeedMode>
    {
        private PreselectionAutoSpeedMode lastMode = PreselectionAutoSpeedMode.Off;

        [ActionIdProperty(typeof(RewiredActions))]
        public int CruiseModeId = 493;

        [ActionIdProperty(typeof(RewiredActions))]
        public int RetarderModeId = 494;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int SetSpeed_SpeedDownId = 495;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int SpeedUpId = 496;

        [ActionIdProperty(typeof(RewiredActions))]
        public int floatingDumpId = 497;
        public float speedModifiedPerPress = 1;

        public override void Update()
        {
            // Cruise wins over retarder when both are held, and the switch drops to Off only when
            // neither is held.
            if (inputService.GetButton(CruiseModeId))
                component.SetSwitch(PreselectionAutoSpeedMode.CruisePreselected);
            else if (inputService.GetButton(RetarderModeId))
                component.SetSwitch(PreselectionAutoSpeedMode.RetarderPreSelected);
            else if (!inputService.GetButton(RetarderModeId) && !inputService.GetButton(CruiseModeId))
                component.SetSwitch(PreselectionAutoSpeedMode.Off);

            lastMode = component.ActiveAutoSpeedMode;

            // The dump floats while the button is released and stops floating while it is held.
            component.DumpIsFloating = !inputService.GetButton(floatingDumpId);
            
            // GetButtonDown fires once per press, so holding the button calls SetAccel a single
            // time rather than every frame.
            if (inputService.GetButtonDown(SetSpeed_SpeedDownId))
            {
                component.SetAccel();
            }

            if (inputService.GetButtonDown(SpeedUpId))
            {
                component.ResDecel();
            }
        }
    }
}
