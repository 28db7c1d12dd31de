// Stand-in for the vehicle physics package's TireFriction: the tyre grip, model and peak set on a wheel.
using System;

namespace VehiclePhysics
{
    [Serializable]
    public class TireFriction
    {
        public enum Model { Linear, Flat, Smooth, Parametric, Pacejka }

        [Serializable]
        public class Settings
        {
            public UnityEngine.Vector2 peak = new UnityEngine.Vector2(1.5f, 1.0f);
        }

        public Model model = Model.Parametric;
        public Settings settings = new Settings();
    }
}
