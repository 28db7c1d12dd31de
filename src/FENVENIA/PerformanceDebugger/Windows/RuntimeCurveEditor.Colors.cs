using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public partial class RuntimeCurveEditor
    {
        /// <summary>
        /// The colours of the curve's points, of its control handles and line, and of the point
        /// being edited.
        /// </summary>
        Color curvePointsColor, controlPosColor, selectedPointColor;
    }
}
