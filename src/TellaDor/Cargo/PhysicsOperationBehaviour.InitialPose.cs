using UnityEngine;

namespace TellaDor.Cargo
{
    public partial class PhysicsOperationBehaviour
    {
        /// <summary>
        /// A child's pose relative to the moved root, taken when the children are cached.
        /// </summary>
        private struct LocalTransforms
        {
            public Vector3 position;
            public Quaternion rotation;

            public LocalTransforms(Vector3 position, Quaternion rotation)
            {
                this.position = position;
                this.rotation = rotation;
            }
        }

        private Vector3 _initialPosition;
        private Quaternion _initialRotation;
        private LocalTransforms[] _cachedRbTransforms;
        private LocalTransforms[] _cachedConstraintsTransforms;
    }
}
