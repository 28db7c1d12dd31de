using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    /// <summary>
    /// The physics bodies of a forklift whose poses its visual parts take; the outer fork nails
    /// only on a double fork.
    /// </summary>
    public class ForkliftPhysics2VisualMap : MonoBehaviour
    {
        public Transform ChasisParent;
        public Transform BackParent;
        public Transform LeftForkNailParent;
        public Transform RightForkNailParent;
        public Transform ExtColumnParent;
        public Transform IntColumnParent;
        public Transform MidColumnParent;
        public Transform OuterLeftForkNailParent;
        public Transform OuterRightForkNailParent;
        public List<Transform> Wheels = new List<Transform>();
    }
}
