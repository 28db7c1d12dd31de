using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The windshield of a user vehicle, its own prefab piece.
    /// </summary>
    public class WindshieldManager : MonoBehaviour
    {
        private static readonly Regex GlassShader = new Regex("CustomShaders/Vehicles/(JALTALORGlass|Glass|Windshield)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Whether the vehicle mesh holds one of the vehicle glass materials; empty slots are skipped.
        /// </summary>
        public static bool GetGlassMaterial(SkinnedMeshRenderer meshRenderer)
        {
            return meshRenderer.sharedMaterials.Any(m => ObjectUtil.IsNotNull(m) && GlassShader.IsMatch(m.shader.name));
        }
    }
}
