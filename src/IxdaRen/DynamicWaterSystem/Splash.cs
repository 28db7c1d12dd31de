/*
 * Each physics step casts a ray straight down onto the water-plane collider layer. When both this
 * step and the previous one hit, it makes a splash on the DynamicWater along the line between the
 * two hit points.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    public partial class Splash : MonoBehaviour {

        [Header("DynamicWater")] public DynamicWater Water;

        private RaycastHit hitInformation;
        
        [Header("Properties")] public float SplashForce = 10;
        public float SplashRadius = 0.25f;
        void Start () {

            // Overwrites any Inspector-assigned Water with the first DynamicWater found.
            Water = FindObjectOfType<DynamicWater>();
        }
        void FixedUpdate() {
            Ray testRay = new Ray(transform.position, Vector3.down);
            Physics.Raycast(testRay, out hitInformation, Mathf.Infinity,1<<LayerMask.NameToLayer("DynamicWaterPlaneCollider"));
            // Vector3.zero marks a miss, so the next step makes no splash. A real hit exactly at
            // the origin is treated the same way.
            Vector3 currentPoint = hitInformation.transform != null ? hitInformation.point : Vector3.zero;
            if (hitInformation.transform != null && Water != null && previousPoint != Vector3.zero) {
                Water.GetWaterLevel(hitInformation.point.x,hitInformation.point.y,hitInformation.point.z);
                // The force is negated and scaled by the physics step length.
                Water.CreateSplash(previousPoint, hitInformation.point, SplashRadius, -SplashForce * Time.fixedDeltaTime);
            }
            previousPoint = currentPoint;
        }
    }
}
