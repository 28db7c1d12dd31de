// Stand-in for AGXUnity.WindAndWaterParameters<T>: the objects the parameters apply to (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public abstract class WindAndWaterParameters<T> : ScriptableObject
    {
        public class Objects
        {
            public Collide.Shape[] Shapes = new Collide.Shape[0];
            public Wire[] Wires = new Wire[0];
            public Cable[] Cables = new Cable[0];
        }

        protected Objects m_objects;
    }
}
