// Stand-in for Vegetation Studio's vegetation system: a component holding its settings; it places and draws nothing (renderer stand-in).
using UnityEngine;

namespace AwesomeTechnologies.VegetationStudio
{
    public class VegetationSystem : MonoBehaviour
    {
        public VegetationSettings VegetationSettings = new VegetationSettings();
    }
}
