using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Replicates the rotary lights' animation of a vehicle whose rotary lights are not under its
/// model.
/// </summary>
public class RotaryLightsAnimationSync : NetworkBehaviour
{
    public Animator RotaryLightAnimator;
}
