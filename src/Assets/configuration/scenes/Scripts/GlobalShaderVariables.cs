/*
 * Keeps a working copy of six global shader floats: artificial light and the rain, icy, snow, oil
 * and degraded-asphalt amounts. It draws an immediate-mode GUI row with a slider and a text field
 * for each, and writes the values back to the shader globals. DefaultValues must run first,
 * because it reads the current globals as both defaults and working values and caches the skin
 * widths that DrawVariables restores. DrawVariables only edits the static fields, so nothing
 * reaches the shaders until UpdateValues runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Shaders;

namespace Assets.configuration.scenes.Scripts
{
    /// <summary>
    /// Clase que se encarga de activar los valores globales para distintos shaders
    /// </summary>
    public static class GlobalShaderVariables
    {
        /// <summary>
        /// Snapshot taken by DefaultValues; SetDefaultValues copies these back into the working
        /// values below.
        /// </summary>
        private static float _artificialLightDefault;
        private static float _rainValueDefault;
        private static float _icyValueDefault;
        private static float _snowValueDefault;
        private static float _oilValueDefault;
        private static float _crackValueDefault;

        /// <summary>
        /// Values edited by DrawVariables on each GUI pass and pushed to the shaders by
        /// UpdateValues.
        /// </summary>
        private static float _artificialLightValue;
        private static float _rainValue;
        private static float _icyValue;
        private static float _snowValue;
        private static float _oilValue;
        private static float _crackValue;

        /// <summary>
        /// Skin widths cached before DrawVariables overrides them. If DefaultValues never ran,
        /// these stay 0 and DrawVariables restores zeros.
        /// </summary>
        private static float _defaultLabel;
        private static float _defaultSlider;
        private static float _defaultTextField;

        /// <summary>
        /// Slider bounds shared by all six rows; the text fields are not clamped to them.
        /// </summary>
        private static readonly float zerof = 0f;
        private static readonly float onef = 1f;

        /// <summary>
        /// Calling this again re-captures both the skin widths and the defaults, replacing the
        /// earlier snapshot.
        /// </summary>
        public static void DefaultValues()
        {
            _defaultLabel = GUI.skin.label.fixedWidth;
            _defaultSlider = GUI.skin.horizontalSlider.fixedWidth;
            _defaultTextField = GUI.skin.textField.fixedWidth;

            _artificialLightValue = _artificialLightDefault = Shader.GetGlobalFloat(ShaderConst.ArtificialLight);

            _rainValue = _rainValueDefault = Shader.GetGlobalFloat(ShaderConst.RainAmount);
            _icyValue = _icyValueDefault = Shader.GetGlobalFloat(ShaderConst.IcyAmount);
            _snowValue = _snowValueDefault = Shader.GetGlobalFloat(ShaderConst.SnowAmount);
            _oilValue = _oilValueDefault = Shader.GetGlobalFloat(ShaderConst.OilAmount);
            _crackValue = _crackValueDefault = Shader.GetGlobalFloat(ShaderConst.DegradedAsphaltAmount);
        }

        /// <summary>
        /// Only resets the static fields; call UpdateValues afterwards for the shaders to see the
        /// defaults.
        /// </summary>
        public static void SetDefaultValues()
        {
            _artificialLightValue = _artificialLightDefault;
            _rainValue = _rainValueDefault;
            _icyValue = _icyValueDefault;
            _snowValue = _snowValueDefault;
            _oilValue = _oilValueDefault;
            _crackValue = _crackValueDefault;
        }

        /// <summary>
        /// Dibuja la lista de parámetros de los sliders en la ventana de los shaders globales
        /// </summary>
        /// <param name="rectWindow">Propiedades de la ventana de los shaders globales</param>
        public static void DrawVariables(Rect rectWindow)
        {
            // The three fixed widths set below add up to the window width: a 400-pixel window
            // gives label 140, slider 200 and text field 60.
            GUILayout.BeginVertical();

            // Anchura del fondo de los parámetros de un shader
            GUI.skin.label.fixedWidth = rectWindow.width * 0.35f;

            // Tamaño de los deslizadores y cajas de texto de los sliders
            GUI.skin.horizontalSlider.fixedWidth = rectWindow.width * 0.5f;
            GUI.skin.textField.fixedWidth = rectWindow.width * 0.15f;

            // Nivel de oscuridad
            GUILayout.BeginHorizontal();
            GUILayout.Label("Artificial Light");
            _artificialLightValue = GUILayout.HorizontalSlider(_artificialLightValue, zerof, onef);
            // Each row runs the slider and then the text field on the same value. The slider
            // result feeds the field, which redisplays it with three decimals, and a parse failure
            // keeps the slider result. For example, clearing the field gives an empty string,
            // TryParse fails, and the value stays as it was.
            _artificialLightValue = ParseValue(GUILayout.TextField(_artificialLightValue.ToString("0.000")), _artificialLightValue);
            GUILayout.EndHorizontal();

            // Intensidad de Lluvia
            GUILayout.BeginHorizontal();
            GUILayout.Label("Rain Intensity");
            _rainValue = GUILayout.HorizontalSlider(_rainValue, zerof, onef);
            _rainValue = ParseValue(GUILayout.TextField(_rainValue.ToString("0.000")), _rainValue);
            GUILayout.EndHorizontal();

            // Intensidad Hielo
            GUILayout.BeginHorizontal();
            GUILayout.Label("Icy Intensity");
            _icyValue = GUILayout.HorizontalSlider(_icyValue, zerof, onef);
            _icyValue = ParseValue(GUILayout.TextField(_icyValue.ToString("0.000")), _icyValue);
            GUILayout.EndHorizontal();

            // Intensidad Nieve
            GUILayout.BeginHorizontal();
            GUILayout.Label("Snow Intensity");
            _snowValue = GUILayout.HorizontalSlider(_snowValue, zerof, onef);
            _snowValue = ParseValue(GUILayout.TextField(_snowValue.ToString("0.000")), _snowValue);
            GUILayout.EndHorizontal();

            // Intensidad Aceite
            GUILayout.BeginHorizontal();
            GUILayout.Label("Oil Intensity");
            _oilValue = GUILayout.HorizontalSlider(_oilValue, zerof, onef);
            _oilValue = ParseValue(GUILayout.TextField(_oilValue.ToString("0.000")), _oilValue);
            GUILayout.EndHorizontal();

            // Intensidad Grietas
            GUILayout.BeginHorizontal();
            GUILayout.Label("Crack Intensity");
            _crackValue = GUILayout.HorizontalSlider(_crackValue, zerof, onef);
            _crackValue = ParseValue(GUILayout.TextField(_crackValue.ToString("0.000")), _crackValue);
            GUILayout.EndHorizontal();

            GUILayout.Space(10);

            // ReLoading the default values
            GUI.skin.label.fixedWidth = _defaultLabel;
            // The skin is global, so leaving the overrides in place would resize every later
            // label, slider and text field drawn with it.
            GUI.skin.horizontalSlider.fixedWidth = _defaultSlider;
            GUI.skin.textField.fixedWidth = _defaultTextField;

            GUILayout.EndVertical();
        }

        public static void UpdateValues()
        {
            Shader.SetGlobalFloat(ShaderConst.ArtificialLight, _artificialLightValue);
            Shader.SetGlobalFloat(ShaderConst.RainAmount, _rainValue);
            Shader.SetGlobalFloat(ShaderConst.IcyAmount, _icyValue);
            Shader.SetGlobalFloat(ShaderConst.SnowAmount, _snowValue);
            Shader.SetGlobalFloat(ShaderConst.OilAmount, _oilValue);
            Shader.SetGlobalFloat(ShaderConst.DegradedAsphaltAmount, _crackValue);
        }

        /// <summary>
        /// Returns the parsed number when text is a valid float in the current culture, otherwise
        /// currentValue. Typing 2 yields 2 even though the slider range is 0 to 1.
        /// </summary>
        private static float ParseValue(string text, float currentValue)
        {
            float parsed;
            return float.TryParse(text, out parsed) ? parsed : currentValue;
        }
    }
}
