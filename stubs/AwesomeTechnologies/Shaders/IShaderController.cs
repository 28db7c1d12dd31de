// Stand-in for the vegetation package's shader controller contract: the package finds the
// controllers for its materials' shaders and lets them set the materials up.
using AwesomeTechnologies.Common;
using AwesomeTechnologies.VegetationSystem;
using UnityEngine;

namespace AwesomeTechnologies.Shaders
{
    public interface IShaderController
    {
        ShaderControllerSettings Settings { get; set; }
        bool MatchShader(string shaderName);
        bool MatchBillboardShader(Material[] materials);
        void CreateDefaultSettings(Material[] materials);
        void UpdateMaterial(Material material, EnvironmentSettings environmentSettings);
        void UpdateWind(Material material, WindSettings windSettings);
    }
}
