// Stand-in for VehiclePhysics.UI.SetableSlider (Vehicle Physics Pro UI): a slider whose value is set by code.
using UnityEngine;
using UnityEngine.UI;

namespace VehiclePhysics.UI
{
    public class SetableSlider : MonoBehaviour
    {
        public float value;
        public Image image;
    }
}
