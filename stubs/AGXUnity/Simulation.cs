// Stand-in for AGXUnity.Simulation: holds the native simulation and steps it each fixed update unless
// stepping is disabled (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class Simulation : UniqueGameObject<Simulation>
    {
        public enum AutoSteppingModes { FixedUpdate, Update, Disabled }

        private agxSDK.Simulation native;

        public agxSDK.Simulation Native => native ??= new agxSDK.Simulation();

        public AutoSteppingModes AutoSteppingMode { get; set; } = AutoSteppingModes.FixedUpdate;

        public bool ShowGuiOnError { get; set; } = true;

        private void FixedUpdate()
        {
            if (AutoSteppingMode == AutoSteppingModes.FixedUpdate) Native.stepForward(Time.fixedDeltaTime);
        }

        private void Update()
        {
            if (AutoSteppingMode == AutoSteppingModes.Update) Native.stepForward(Time.deltaTime);
        }
    }
}
