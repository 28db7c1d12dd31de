using UnityEngine;

namespace Assets.Shaders
{
    /// <summary>
    /// Constantes globales que se usarán en los shaders
    /// </summary>
    public class ShaderConst
    {
        // Pragma constanst
        public const string GlobalCoordPragma = "GLOBAL_COORD";
        public const string ColorMaskPragma = "COLOR_MASK";
        public const string MAOHSMapPragma = "MAOHS_MAP";
        public const string EmissionPragma = "EMISSION";
        public const string SnowPragma = "SNOW_ON";

        // Standard Shader
        public const string Mode = "_Mode";
        public const string GlobalTiling = "_GlobalTiling";
        public const string AlphaCutoff = "_AlphaCutoff";
        public const string BaseColorMap = "_BaseColorMap";
        public const string MAOHSMap = "_MAOHSMap";
        public const string NormalMap = "_NormalMap";
        public const string EmissionMap = "_EmissionMap";
        public const string Metallic = "_Metallic";
        public const string AmbientOcclusion = "_AmbientOcclusion";
        public const string Smoothness = "_Smoothness";
        public const string EmissionColor = "_EmissionColor";
        /// <summary>
        /// Unlike the underscore-prefixed names around it, this one is read and written as a global
        /// shader float by GlobalShaderVariables. RainAmount, SnowAmount, IcyAmount,
        /// DegradedAsphaltAmount and OilAmount follow the same pattern.
        /// </summary>
        public const string ArtificialLight = "ArtificialLight";

        // ColorMask 
        public const string TilingCM = "_TilingCM";
        public const string OffsetCM = "_OffsetCM";
        public const string BaseColorCMMap = "_BaseColorCMMap";
        public const string MAOHSCMMap = "_MAOHSCMMap";
        public const string NormalCMMap = "_NormalCMMap";
        public const string ColorMask0 = "_ColorMask0";
        public const string ColorMask1 = "_ColorMask1";
        public const string ColorMask2 = "_ColorMask2";
        public const string ColorMask3 = "_ColorMask3";

        // ColorMask & Meteorological Conditions
        public const string ChannelR = "_ChannelR";
        public const string ChannelG = "_ChannelG";
        public const string ChannelB = "_ChannelB";
        public const string ChannelA = "_ChannelA";
        /// <summary>
        /// The constant name and its string differ here: code uses LocalUVMap while the shader sees
        /// the string value. The same holds for GlobalUVMap, IndexArray and
        /// DegradedAsphaltNormalMap.
        /// </summary>
        public const string LocalUVMap = "_LocalUVRainRSnowGIcyB";

        // Global Coord
        public const string GlobalUVTiling = "_GlobalUVTiling";
        public const string GlobalUVMap = "_GlobalUVRainROilGDegradedB";

        // Rain System
        public const string RainAmount = "RainAmount";
        public const string RainSmoothness = "_RainSmoothness";

        // Snow System
        public const string SnowAmount = "SnowAmount";
        public const string SnowColor = "_SnowColor";
        public const string BCAOHSSnowMap = "_BCAOHSSnowMap";
        public const string NormalSnowMap = "_NormalSnowMap";
        public const string IndexArray = "_Index";

        // Icy System
        public const string IcyAmount = "IcyAmount";
        public const string IcyColor = "_IcyColor";
        public const string IcySmoothness = "_IcySmoothness";
        public const string IcyNormalMap = "_IcyNormalMap";

        // Degraded Asphalt System
        public const string DegradedAsphaltAmount = "DegradedAsphaltAmount";
        public const string DegradedAsphaltNormalMap = "_DegradedAsphaltNormal";

        // Oil System
        public const string OilAmount = "OilAmount";
        public const string OilColor = "_OilColor";
        public const string OilSmoothness = "_OilSmoothness";
        public const string OilNormalMap = "_OilNormalMap";

    }    
}
