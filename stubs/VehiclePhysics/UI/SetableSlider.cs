// Stand-in for VehiclePhysics.UI.SetableSlider (Vehicle Physics Pro UI): a slider whose value is set by code.
using UnityEngine;

namespace VehiclePhysics.UI
{
    public class SetableSlider : MonoBehaviour
    {
        public float value;
    }
}
