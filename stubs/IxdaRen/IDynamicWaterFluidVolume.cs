// Stand-in for the dynamic water package's water volume interface.
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem
{
    public interface IDynamicWaterFluidVolume
    {
        Collider Collider { get; }
        float GetWaterLevel(Vector3 position);
        float GetWaterLevel(float x, float y, float z);
        float GetWaterLevel(float x, float z);
    }
}
