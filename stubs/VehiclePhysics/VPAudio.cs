// Stand-in for the vehicle physics package's VPAudio: vehicle audio; inert. It keeps the wheel
// skid settings that the project's audio managers read, as the vehicle's prefab sets them.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPAudio : MonoBehaviour
    {
        [System.Serializable]
        public class Wheels
        {
            public float skidMinSlip;
            public float skidMaxSlip;
            public float skidIntensity;
            public float skidRatioChangeRate;
        }

        public Wheels wheels = new Wheels();
    }
}
