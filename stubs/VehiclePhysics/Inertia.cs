// Stand-in for the vehicle physics package's Inertia block: inert.
using UnityEngine;

namespace VehiclePhysics
{
    public class Inertia
    {
        public class Settings { }

        public Settings settings = new Settings();

        public void Initialize(Rigidbody rigidbody) { }
        public void DoUpdate(Rigidbody rigidbody) { }
    }
}
