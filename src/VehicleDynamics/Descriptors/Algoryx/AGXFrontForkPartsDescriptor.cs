using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    /// <summary>
    /// The visual parts of a front forklift that follow its physics bodies.
    /// </summary>
    public class AGXFrontForkPartsDescriptor : MonoBehaviour
    {
        public GameObject Chasis;
        public GameObject Back;
        public GameObject LeftForkNail;
        public GameObject RightForkNail;
        public GameObject ExtColumn;
        public GameObject IntColumn;
        public GameObject MidColumn;
        public GameObject OuterLeftForkNail;
        public GameObject OuterRightForkNail;
        public List<Transform> Wheels = new List<Transform>();
    }
}
