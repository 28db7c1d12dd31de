using UnityEngine;
using Zenject;

namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// AGX physics runs on the trainee's simulator only: on the instructor station and in replays
    /// the scene's AGX bodies follow the network or the recording, so they are made kinematic.
    /// </summary>
    public class AlgoryxNetworkPhysicsManager : MonoBehaviour, IAlgoryxNetworkPhysicsManager, IInitializable
    {
        public bool SimulatesPhysics { get; private set; }

        public void Initialize()
        {
            SimulatesPhysics = SimMode.IsSimulationMode();
            if (SimulatesPhysics) return;
            foreach (var body in FindObjectsOfType<AGXUnity.RigidBody>()) body.MotionControl = agx.RigidBody.MotionControl.KINEMATICS;
        }
    }
}
