// Stand-in for UnityEngine.LineRenderer: keeps its points and style (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] points = new Vector3[2];

        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;

        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }

        public void SetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, points.Length);
            Array.Copy(positions, points, n);
        }
    }
}
