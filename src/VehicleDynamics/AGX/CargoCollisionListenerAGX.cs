using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Impact listener of a cargo part; contacts with the excluded shapes do not count as hits.
    /// </summary>
    public class CargoCollisionListenerAGX : BaseAlgoryxImpactListener
    {
        public List<GameObject> ExcludedShapes = new List<GameObject>();
    }
}
