/*
 * Holds the wind manager's state: a MultiKeyDictionary from WindDirection and string keys to
 * Vector3, plus the direction and velocity vectors.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public partial class PhysicEnvironmentService
    {
        public partial class PhysicWindManager
        {
            private MultiKeyDictionary<WindDirection, string, Vector3> directionDict;
            private Vector3 direction;
            private Vector3 velocity;
        }
    }
}
