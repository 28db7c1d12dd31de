// Stand-in for the dynamic water package's water level query interface.
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem
{
    public interface IDynamicWaterFieldState
    {
        float GetWaterLevel(Vector3 position);
        float GetWaterLevel(float x, float y, float z);
        float GetWaterLevel(float x, float z);
    }
}
