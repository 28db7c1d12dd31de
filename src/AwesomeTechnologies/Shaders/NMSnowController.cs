/*
 * Shader controller for a fixed set of snow-capable tree shaders. MatchShader decides by exact
 * name comparison against ShaderNames. CreateDefaultSettings builds the settings that
 * UpdateMaterial reads, so it must run first or UpdateMaterial does nothing. UpdateMaterial writes
 * the snow amount to the material's _Snow_Amount property, taken either from the environment
 * settings or from the controller's own slider.
 */
using System;
using AwesomeTechnologies;
using AwesomeTechnologies.Common;
using AwesomeTechnologies.Shaders;
using AwesomeTechnologies.VegetationSystem;

namespace AwesomeTechnologies.Shaders
{
    public class NMSnowController : IShaderController
    {
        public bool MatchShader(string shaderName)
        {
            // Null or empty names never match, and the comparison is ordinal and case-sensitive.
            if (string.IsNullOrEmpty(shaderName)) return false;
            for (var i = 0; i <= ShaderNames.Length - 1; i++)
            {
                if (ShaderNames[i] == shaderName) return true;
            }

            return false;
        }

        private static readonly string[] ShaderNames =
        {
            "NatureManufacture Shaders/Trees/Tree Bark Metalic Snow",
            "NatureManufacture Shaders/Trees/Tree Bark Specular Snow",
            "NatureManufacture Shaders/Trees/Tree Leaves Metalic Snow",
            "NatureManufacture Shaders/Trees/Tree Leaves Specular Snow",
            "NatureManufacture Shaders/Trees/Tree Leaves Specular Snow Season",
        };
        public ShaderControllerSettings Settings { get; set; }
        public void CreateDefaultSettings(UnityEngine.Material[] materials)
        {
            Settings = new ShaderControllerSettings
            {
                Heading = "Nature Manufacture Snow",
                Description =
                    "",
                LODFadePercentage = false,
                LODFadeCrossfade = false,
                SampleWind = false,
                SupportsInstantIndirect = true,
                BillboardHDWind = false
            };
            Settings.AddLabelProperty("Snow settings");
            
            Settings.AddBooleanProperty("GlobalSnow", "Use Global Snow Value", "", true);
            // The slider is limited to the range 0 to 1 and starts from a value read from the
            // given materials' _Snow_Amount.
            Settings.AddFloatProperty("SnowAmount", "Snow Amount", "", ShaderControllerSettings.GetFloatFromMaterials(materials, "_Snow_Amount"), 0, 1);
               
        }

        public void UpdateMaterial(UnityEngine.Material material, EnvironmentSettings environmentSettings)
        {
            if (Settings == null) return;
            if (material == null) return;

            try
            {
                var useGlobal = Settings.GetBooleanPropertyValue("GlobalSnow");
                if (useGlobal)
                {
                    // The amount is doubled before it is written; for example a global SnowAmount
                    // of 0.4 sets _Snow_Amount to 0.8.
                    material.SetFloat("_Snow_Amount", environmentSettings.SnowAmount * 2);
                }
                else
                {
                    var value = Settings.GetFloatPropertyValue("SnowAmount");
                    material.SetFloat("_Snow_Amount", value * 2);
                }
            }
            catch (Exception e)
            {
                // The exception is printed and then rethrown, so callers still see the failure.
                Console.WriteLine(e);
                throw;
            }
        }

        public void UpdateWind(UnityEngine.Material material, WindSettings windSettings)
        {
            

        }

        /// <summary>
        /// Returns true for any material array, including a null or empty one.
        /// </summary>
        public bool MatchBillboardShader(UnityEngine.Material[] materials)
        {
            return true;
        }
    }
}
