// Stand-in for the dynamic water package's water surface component: a still surface at the object's height; splashes make no waves.
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem
{
    public class DynamicWater : MonoBehaviour, IDynamicWaterFluidVolume
    {
        public Collider Collider => GetComponent<Collider>();
        public float GetWaterLevel(Vector3 position) => transform.position.y;
        public float GetWaterLevel(float x, float y, float z) => transform.position.y;
        public float GetWaterLevel(float x, float z) => transform.position.y;
        public void CreateSplash(Vector3 from, Vector3 to, float radius, float force) { }
    }
}
