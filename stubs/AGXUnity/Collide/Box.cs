// Stand-in for AGXUnity.Collide.Box: a box shape of its half extents, possibly a sensor (physics package stand-in).
using UnityEngine;

namespace AGXUnity.Collide
{
    public sealed class Box : Shape
    {
        public Vector3 HalfExtents = new Vector3(0.5f, 0.5f, 0.5f);
        public bool IsSensor;

        protected override agxCollide.Shape CreateNative() => null;
    }
}
