// Stand-in for UnityEngine.Light: keeps its settings; lights nothing (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [field: SerializeField] public LightType type { get; set; } = LightType.Point;
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public float intensity { get; set; } = 1f;
        [field: SerializeField] public float bounceIntensity { get; set; } = 1f;
        [field: SerializeField] public float range { get; set; } = 10f;
        [field: SerializeField] public float spotAngle { get; set; } = 30f;
        [field: SerializeField] public float innerSpotAngle { get; set; } = 21.8f;
        [field: SerializeField] public float colorTemperature { get; set; } = 6570f;
        [field: SerializeField] public LightShadows shadows { get; set; }
        [field: SerializeField] public float shadowStrength { get; set; } = 1f;
        [field: SerializeField] public float shadowBias { get; set; } = 0.05f;
        [field: SerializeField] public float shadowNormalBias { get; set; } = 0.4f;
        [field: SerializeField] public float shadowNearPlane { get; set; } = 0.2f;
        [field: SerializeField] public Rendering.LightShadowResolution shadowResolution { get; set; } = Rendering.LightShadowResolution.FromQualitySettings;
        [field: SerializeField] public int cullingMask { get; set; } = -1;
        [field: SerializeField] public LightRenderMode renderMode { get; set; }
        [field: SerializeField] public Texture cookie { get; set; }
        [field: SerializeField] public float cookieSize { get; set; } = 10f;
        [field: SerializeField] public Flare flare { get; set; }
        [field: SerializeField] public LightmapBakeType lightmapBakeType { get; set; } = LightmapBakeType.Realtime;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
    public enum LightShadows { None, Hard, Soft }
    public enum LightRenderMode { Auto, ForcePixel, ForceVertex }
    public enum LightmapBakeType { Realtime = 4, Baked = 2, Mixed = 1 }
}
