using UnityEngine;

namespace TellaDor.Cargo
{
    /// <summary>
    /// Moves a simulated object to a pose; with makeInitial the pose also becomes its respawn pose.
    /// </summary>
    public interface ISimulationPhysicsOperations
    {
        void Translate(Vector3 pos, Quaternion rot);
        void Translate(Vector3 pos, Quaternion rot, bool makeInitial);
    }
}
