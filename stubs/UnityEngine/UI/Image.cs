// Stand-in for UnityEngine.UI.Image: sprite, override sprite and fill amount are real state; fillAmount is kept within 0..1 (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        private Sprite overrideSpriteValue;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => overrideSpriteValue != null ? overrideSpriteValue : m_Sprite; set => overrideSpriteValue = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }
}
