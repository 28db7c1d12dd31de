using TellaDor.SimulatorModes;

/// <summary>
/// A component that builds its descriptor's parts for the simulator mode when its object is
/// created.
/// </summary>
public interface IDescriptorCreators
{
    void InitializeCreator(Mode mode);
}
