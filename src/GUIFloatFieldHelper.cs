using System.Globalization;
using UnityEngine;

/// <summary>
/// IMGUI float fields for the debug windows: a label with a text field, and optionally a slider.
/// </summary>
public static class GUIFloatFieldHelper
{
    /// <summary>
    /// Any text that parses as a float is taken as is; other text keeps the value.
    /// </summary>
    public static float FloatField(GUIContent label, float value)
    {
        GUILayout.Label(label);
        return TextField(value);
    }

    /// <summary>
    /// The slider and the text field, the result kept between min and max.
    /// </summary>
    public static float FloatSliderField(GUIContent label, float value, float min, float max)
    {
        GUILayout.Label(label);
        value = GUILayout.HorizontalSlider(value, min, max);
        return Mathf.Clamp(TextField(value), min, max);
    }

    private static float TextField(float value)
    {
        var text = GUILayout.TextField(value.ToString(CultureInfo.InvariantCulture));
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) ? parsed : value;
    }
}
