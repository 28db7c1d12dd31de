/*
 * A ScriptableObject asset holding a list of named camera setting sets for rear-view cameras. Each
 * set carries a culling mask, field of view, near and far planes, a render priority for low frame
 * rates, and per-layer cull distances for normal and low-visibility conditions. The fields are
 * private and serialized so they can be edited in the Inspector, and getter-only properties expose
 * them, so runtime code can read the sets but not change them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.FrameRateService;

namespace TellaDor.Dynadvert.Services
{
	[Serializable]
    public class RearviewConfiguration : ScriptableObject
    {
        [SerializeField]
        private List<Sets> _setsRearviews = new List<Sets>(1);        
        public List<Sets> SetsRearviews { get => _setsRearviews; }
        /// <summary>
        /// Marked serializable so Unity stores each set inline in the asset's list.
        /// </summary>
        [Serializable]
        public class Sets
        {
            [Tooltip("Intensidad del ambiente de marmoset")]
            [SerializeField]
            private string _configurationId = "NewSet";
            [Tooltip("Intensidad del ambiente de marmoset")]
            [SerializeField]
            private LayerMask _cullingMask;
            /// <summary>
            /// Range only limits editing in the Inspector; Fov returns the stored value without any
            /// check.
            /// </summary>
            [Range(1,179)]
            [Tooltip("Intensidad del ambiente de marmoset")]
            [SerializeField]
            private int _FOV;
            [Tooltip("Intensidad del ambiente de marmoset")]
            [SerializeField]
            private float _near;
            [Tooltip("Intensidad del ambiente de marmoset")]
            [SerializeField]
            private float _far;
            [Tooltip("Prioridad de render en situaciones de bajo FPS")]
            [SerializeField]
            private Priority _renderPriority = Priority.MID_HIGH;
            [Tooltip("Cull Distances por capa")]
            [SerializeField]
            private LogicCameraLayerCullDistances _cullDistances = default;
            [Tooltip("Low Visibility Cull Distances por capa")]
            [SerializeField]
            private LogicCameraLayerCullDistances _lowVisibilitycullDistances = default;
            public string ConfigurationId { get => _configurationId; }
            /// <summary>
            /// LayerMask converts implicitly to int, giving a bitmask in which bit n set means
            /// layer n is rendered.
            /// </summary>
            public int CullingMask { get => _cullingMask;  }
            public int Fov { get => _FOV; }
            public float Near { get => _near; }
            public float Far { get => _far; }            
            public Priority RenderPriority { get => _renderPriority; }
            public LogicCameraLayerCullDistances CullDistances { get => _cullDistances; }
            public LogicCameraLayerCullDistances LowVisibilitycullDistances { get => _lowVisibilitycullDistances; }
        }
    }
}
