// Stand-in for UnityEngine.Camera: keeps its settings and does the projection math; renders nothing (engine stand-in, not the engine's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();
        private float[] cullDistances = new float[32];

        public Camera() { cameras.Add(this); }

        public static Camera[] allCameras => cameras.Where(c => c && c.isActiveAndEnabled).ToArray();

        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float farClipPlane { get; set; } = 1000f;
        [field: SerializeField] public bool orthographic { get; set; }
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public float depth { get; set; }
        /// <summary>
        /// Starts at 16:9 and never follows the screen or pixelRect, while Unity computes aspect
        /// from the screen until a value is set.
        /// </summary>
        [field: SerializeField] public float aspect { get; set; } = 16f / 9f;
        [field: SerializeField] public int cullingMask { get; set; } = -1;
        [field: SerializeField] public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        [field: SerializeField] public int targetDisplay { get; set; }
        [field: SerializeField] public StereoTargetEyeMask stereoTargetEye { get; set; } = StereoTargetEyeMask.Both;
        public float[] layerCullDistances { get => (float[])cullDistances.Clone(); set => cullDistances = (float[])value.Clone(); }

        /// <summary>Renders nothing; the camera's scripts get OnPreRender and OnPostRender as a manual render sends them.</summary>
        public void Render() { SendMessage("OnPreRender", null, SendMessageOptions.DontRequireReceiver); SendMessage("OnPostRender", null, SendMessageOptions.DontRequireReceiver); }

        /// <summary>Viewport point: x, y in 0..1 across the view, z the distance along the view direction.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = transform.InverseTransformDirection(position - transform.position);
            if (orthographic)
                return new Vector3(0.5f + local.x / (2f * orthographicSize * aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * local.z * tan * aspect), 0.5f + local.y / (2f * local.z * tan), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local;
            if (orthographic)
                local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            else
            {
                float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                local = new Vector3((position.x - 0.5f) * 2f * position.z * tan * aspect, (position.y - 0.5f) * 2f * position.z * tan, position.z);
            }
            return transform.position + transform.TransformDirection(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(pixelRect.x + p.x * pixelRect.width, pixelRect.y + p.y * pixelRect.height, p.z);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(pixelRect.width == 0 ? 0 : (p.x - pixelRect.x) / pixelRect.width, pixelRect.height == 0 ? 0 : (p.y - pixelRect.y) / pixelRect.height, p.z);
        /// <summary>
        /// The ray starts at the camera's position and, for orthographic cameras too, points toward
        /// the viewport point, while Unity starts it on the near plane and makes orthographic rays
        /// parallel to the view direction.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var far = ViewportToWorldPoint(new Vector3(position.x, position.y, Mathf.Max(nearClipPlane, 1f)));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        internal override void SendDestroy()
        {
            cameras.Remove(this);
            base.SendDestroy();
        }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum StereoTargetEyeMask { None = 0, Left = 1, Right = 2, Both = 3 }
}
