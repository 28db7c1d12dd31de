// Stand-in for AGXUnity.Simulation: holds the native simulation and steps it each fixed update unless
// stepping is disabled; a step moves the scene's constraints, then its bodies. Without a valid licence
// (`NativeHandler`, which refuses every licence) the native library steps nothing (physics package stand-in).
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
            if (AutoSteppingMode == AutoSteppingModes.FixedUpdate) Step(Time.fixedDeltaTime);
        }

        private void Update()
        {
            if (AutoSteppingMode == AutoSteppingModes.Update) Step(Time.deltaTime);
        }

        private void Step(float dt)
        {
            if (!NativeHandler.Instance.HasValidLicense) return;
            Native.stepForward(dt);
            var constraints = FindObjectsOfType<Constraint>();
            foreach (var constraint in constraints) constraint.Step(dt);
            foreach (var body in FindObjectsOfType<RigidBody>()) body.Step(dt, constraints);
        }
    }
}
