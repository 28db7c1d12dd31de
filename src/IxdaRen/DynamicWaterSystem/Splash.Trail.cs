using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    public partial class Splash {
        /// <summary>
        /// Where the downward ray hit the water plane on the previous step; zero when it missed.
        /// </summary>
        private Vector3 previousPoint;
    }
}
