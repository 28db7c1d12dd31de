// Stand-in for the vehicle physics package's VPAudio: vehicle audio; inert. It keeps the wheel
// skid settings (the package's defaults) that the project's audio managers read.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPAudio : MonoBehaviour
    {
        [System.Serializable]
        public class Wheels
        {
            public float skidMinSlip = 2f;
            public float skidMaxSlip = 7f;
            public float skidIntensity = 1f;
            public float skidRatioChangeRate = 40f;
        }

        public Wheels wheels = new Wheels();
    }
}
