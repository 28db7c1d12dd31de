// Stand-in for UnityEngine.UI.RawImage: texture and uv rect kept as set (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }
}
