/*
 * A MonoBehaviour that keeps inspector debug settings and radius bounds, and collects the culling
 * spheres passed to AddSphere in arrival order without checking for duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem
{
    public class CullingBakeDebugger:MonoBehaviour
    {
        public bool debug = false;
        public float minRadius = 0;
        public float maxRadius = 0;

        private bool prevDebug = false;
        private List<CullingSphere> cullingSpheres = new List<CullingSphere>();

        public void AddSphere(CullingSphere sphere)
        {
            cullingSpheres.Add(sphere);
        }
    }

}
