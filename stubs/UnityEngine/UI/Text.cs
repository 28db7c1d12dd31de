// Stand-in for UnityEngine.UI.Text: the text and its alignment are real state (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private TextAnchor m_Alignment;

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
    }
}
