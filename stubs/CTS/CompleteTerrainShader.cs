// Stand-in for CTS (Complete Terrain Shader): the terrain shader component keeps the profile set on it (renderer stand-in).
using UnityEngine;

namespace CTS
{
    public class CompleteTerrainShader : MonoBehaviour
    {
        public CTSProfile Profile { get; set; }
    }
}
