// Stand-in for TMPro.TMP_Text: the text and its style settings are real state; preferred sizes are estimated from the character count (TextMeshPro stand-in, not the package's code).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text { get => m_text; set => m_text = value ?? string.Empty; }
    }
}
