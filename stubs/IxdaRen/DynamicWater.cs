// Stand-in for the dynamic water package's water surface component.
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem
{
    public class DynamicWater : MonoBehaviour
    {
    }
}
