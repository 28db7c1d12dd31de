// Stand-in for Vegetation Studio's manager: the scene's single instance and its list of vegetation systems.
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies.VegetationStudio
{
    public class VegetationStudioManager : MonoBehaviour
    {
        public static VegetationStudioManager Instance;
        public List<VegetationSystem> VegetationSystemList = new List<VegetationSystem>();

        void Awake()
        {
            Instance = this;
        }
    }
}
