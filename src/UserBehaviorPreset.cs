/*
 * An asset that holds one set of effect values, which UserBehavior copies into its material. The
 * RGB shift, ghost and distortion fields feed the breathalyzer floats. m_EyeClose is the resting
 * eye-close value the blink returns to. m_SleepyEye and m_Type select the render passes. The Range
 * attributes bound the inspector sliders.
 */
using UnityEngine;

[System.Serializable]
public class UserBehaviorPreset : ScriptableObject
{
    /// <summary>
    /// ET_Rotated selects pass 1 (oval); any other value, including ET_Splitted, selects pass 2
    /// (circular).
    /// </summary>
    public enum EType
    {
        ET_Rotated,
        ET_Splitted
    }

    [SerializeField, Range(0.0f, 0.05f), Header("RGB Shift")]
    public float m_RGBShiftFactor = 0.0f;

    [SerializeField, Range(0.0f, 16.0f)]
    public float m_RGBShiftPower = 3.0f;

    [SerializeField, Range(0.0f, 0.06f), Header("Ghost")]
    public float m_GhostSeeRadius = 0.01f;

    [SerializeField, Range(0.0f, 1.0f)]
    public float m_GhostSeeMix = 0.5f;

    [SerializeField, Range(0.0f, 0.2f)]
    public float m_GhostSeeAmplitude = 0.05f;

    [SerializeField, Range(0.0f, 8.0f), Header("Distortion")]
    public float m_Frequency = 1.0f;

    [SerializeField, Range(0.0f, 4.0f)]
    public float m_Period = 1.5f;

    [SerializeField, Range(0.0f, 16.0f)]
    public float m_Amplitude = 1.0f;

    [SerializeField, Header("SleepyEye")]
    public bool m_SleepyEye = false;

    /// <summary>
    /// The slider goes up to 0.5, but MEDIUM blinks only close values that sit above its 0.35
    /// limit.
    /// </summary>
    [SerializeField, Range(0.0f, 0.5f)]
    public float m_EyeClose = 0.2f;


    [SerializeField]
    public EType m_Type = EType.ET_Rotated;
}
