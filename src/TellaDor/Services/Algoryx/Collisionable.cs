using System.Collections.Generic;
using agxCollide;
using AGXUnity;
using UnityEngine;

namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// Base of the AGX parts that listen for contacts: the rigid body, the tags it collides with and
    /// the contact events asked for.
    /// </summary>
    public abstract class Collisionable : ScriptComponent, ICollisionable
    {
        public ContactMask ActivationMask;

        protected Geometry[] _nativeGeometries;

        public RigidBody Rigidbody { get; protected set; }

        public GameObject GameObject => gameObject;

        public List<Tags> CollisionWith { get; set; } = new List<Tags>();

        public abstract Geometry[] NativeGeometries { get; }
    }
}
