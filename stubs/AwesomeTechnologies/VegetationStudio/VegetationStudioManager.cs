// Stand-in for Vegetation Studio's manager: the scene's single instance, its list of vegetation systems, and the cameras the vegetation is drawn for (it draws nothing).
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies.VegetationStudio
{
    public class VegetationStudioManager : MonoBehaviour
    {
        public static VegetationStudioManager Instance;
        public List<VegetationSystem> VegetationSystemList = new List<VegetationSystem>();

        /// <summary>The cameras the vegetation is drawn for.</summary>
        public readonly List<Camera> Cameras = new List<Camera>();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>Draws the vegetation for the camera too; without a manager in the scene, nothing.</summary>
        public static void AddCamera(Camera camera)
        {
            if (Instance != null && !Instance.Cameras.Contains(camera)) Instance.Cameras.Add(camera);
        }

        public static void RemoveCamera(Camera camera)
        {
            if (Instance != null) Instance.Cameras.Remove(camera);
        }
    }
}
