using TellaDor.SimulatorModes;
using UnityEngine;

/// <summary>
/// Runs the descriptor creators of a newly created object for the simulator mode.
/// </summary>
public static class CreatorTemplates
{
    public static GameObject Instantiate(GameObject go, Mode mode)
    {
        foreach (var creator in go.GetComponentsInChildren<IDescriptorCreators>(true)) creator.InitializeCreator(mode);
        return go;
    }
}
