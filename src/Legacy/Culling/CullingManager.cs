using System;
using System.Collections.Generic;
using UnityEngine;

namespace Legacy.Culling
{
    /// <summary>
    /// The scene's loaded deformable surfaces, and the events of their spawn and destruction.
    /// </summary>
    public class CullingManager : MonoBehaviour
    {
        public event Action<DeformableSurface> OnDeformableSurfaceSpawn;
        public event Action<DeformableSurface> OnDeformableSurfaceDestroy;

        private readonly List<DeformableSurface> _deformableSurfaces = new List<DeformableSurface>();

        public List<DeformableSurface> CurrentDeformableSurfaces()
        {
            return _deformableSurfaces;
        }
    }
}
