/*
 * Skips repeated lookups: GetGroundMaterial runs only when the hit's PhysicMaterial differs from
 * the cached hit's; otherwise groundMaterial keeps its previous value.
 */
using UnityEngine;

namespace VehiclePhysics
{
    public abstract partial class GroundMaterialManagerBase : MonoBehaviour
    {
        public virtual void GetGroundMaterialCached (VehicleBase vehicle, GroundMaterialHit groundHit, ref GroundMaterialHit cachedGroundHit, ref GroundMaterial groundMaterial)
        {
            if (groundHit.physicMaterial != cachedGroundHit.physicMaterial)
            {
                cachedGroundHit = groundHit;
                groundMaterial = GetGroundMaterial (vehicle, groundHit);
            }
        }
    }
}
