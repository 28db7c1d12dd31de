using TellaDor.SimulatorModes;
using UnityEngine;

/// <summary>
/// A creator that builds the parts its object's descriptor names, once, for the simulator mode.
/// </summary>
public abstract class DescriptorCreators<TDescriptor, TCreator> : MonoBehaviour
    where TDescriptor : BaseDescriptor
    where TCreator : DescriptorCreators<TDescriptor, TCreator>
{
    protected bool _initialized;
    private TDescriptor _descriptor;

    public TDescriptor Descriptor => _descriptor != null ? _descriptor : (_descriptor = GetComponent<TDescriptor>());

    public abstract void InitializeCreator(Mode mode);

    /// <summary>
    /// The creator of the descriptor on the object, added when it has none.
    /// </summary>
    public static TCreator Create(GameObject go)
    {
        var creator = go.GetComponent<TCreator>();
        return creator != null ? creator : go.AddComponent<TCreator>();
    }
}
