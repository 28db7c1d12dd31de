// Stand-in for AGXUnity.Collide.Shape: creates its native shape and a geometry on the RigidBody above it
// when initialized (physics package stand-in).
using UnityEngine;

namespace AGXUnity.Collide
{
    public abstract class Shape : ScriptComponent
    {
        public const float MinimumLength = 1.0E-5f;

        protected agxCollide.Shape m_shape;

        public agxCollide.Geometry NativeGeometry { get; private set; }

        protected abstract agxCollide.Shape CreateNative();

        public virtual Vector3 GetScale() => Vector3.one;

        protected void SizeUpdated()
        {
        }

        protected override bool Initialize()
        {
            m_shape = CreateNative();
            var rigidBody = GetComponentInParent<RigidBody>()?.GetInitialized<RigidBody>();
            NativeGeometry = new agxCollide.Geometry(name, rigidBody?.Native);
            return true;
        }
    }
}
