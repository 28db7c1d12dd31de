using UnityEngine;

/// <summary>
/// The cargo model piece of a vehicle, animated by the fill ratio of its container.
/// </summary>
public class SandCargoDescriptor : MonoBehaviour
{
    public enum VisualContainerType
    {
        Main,
        Secondary
    }

    public VisualContainerType ContainerType;
    public Animator SandAnimator;
}
