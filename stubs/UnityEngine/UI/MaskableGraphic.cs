// Stand-in for UnityEngine.UI.MaskableGraphic (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;
        public bool maskable { get => m_Maskable; set => m_Maskable = value; }
        public virtual void RecalculateMasking() { }
        public virtual void RecalculateClipping() { }
    }
}
