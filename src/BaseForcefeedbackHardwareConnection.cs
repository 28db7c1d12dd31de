using UnityEngine;

/// <summary>
/// Base of the connections to force-feedback hardware (motion platforms): the platform's pitch is
/// inverted when the operator sits facing backwards.
/// </summary>
public abstract class BaseForcefeedbackHardwareConnection : MonoBehaviour
{
    public bool InvertPitch { get; set; }
}
