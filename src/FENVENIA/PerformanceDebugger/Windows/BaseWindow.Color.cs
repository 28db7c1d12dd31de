using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public abstract partial class BaseWindow
    {
        /// <summary>
        /// The window's tint, set from its options popup and kept in the saved layout.
        /// </summary>
        public Color currentColor;
    }
}
