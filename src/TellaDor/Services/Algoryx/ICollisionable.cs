using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// A part whose AGX rigid body listens for contacts with scene bodies carrying one of the
    /// CollisionWith tags.
    /// </summary>
    public interface ICollisionable
    {
        AGXUnity.RigidBody Rigidbody { get; }
        GameObject GameObject { get; }
        List<Tags> CollisionWith { get; }
    }
}
