using UnityEngine;
using Zenject;

/// <summary>
/// Physics runs on the trainee's simulator only: on the instructor station and in replays the
/// scene's rigidbodies follow the network or the recording, so they are made kinematic.
/// </summary>
public class NetworkPhysicsManager : MonoBehaviour, IInitializable
{
    public bool SimulatesPhysics { get; private set; }

    public void Initialize()
    {
        SimulatesPhysics = SimMode.IsSimulationMode();
        if (SimulatesPhysics) return;
        foreach (var body in FindObjectsOfType<Rigidbody>()) body.isKinematic = true;
    }
}
