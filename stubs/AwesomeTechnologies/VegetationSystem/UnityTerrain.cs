// Stand-in for the vegetation package's Unity terrain wrapper: keeps its settings; registering places no vegetation (renderer stand-in).
using UnityEngine;

namespace AwesomeTechnologies.VegetationSystem
{
    public class UnityTerrain : MonoBehaviour
    {
        public Vector3 TerrainPosition;
        public bool AutoAddToVegegetationSystem;

        public void AddTerrainToVegetationSystem() { }
    }
}
