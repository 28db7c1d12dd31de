// Stand-in for the vehicle physics package's Gearbox block: its types, settings and inputs; the controller stand-in does the shifting.
using System;

namespace VehiclePhysics
{
    public class Gearbox : Block
    {
        public enum Type { Manual, Automatic }
        public enum AutomaticGear { M, P, R, N, D }

        [Serializable]
        public class Settings
        {
            public Type type = Type.Manual;
            public float[] forwardGearRatios = { 3.5f, 2.1f, 1.4f, 1f, 0.8f };
            public float[] reverseGearRatios = { 3.2f };
            public bool parkRequiresStopAndBrakes = true;
            public bool automaticGearUpRequiresThrottle;
        }

        public Settings settings = new Settings();
        public int manualGearInput;
        public int automaticGearInput;
        public bool sensorSwitchingGears;
        public float sensorOutputRpm;
    }
}
