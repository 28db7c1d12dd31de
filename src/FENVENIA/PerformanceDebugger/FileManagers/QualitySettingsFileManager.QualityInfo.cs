/*
 * Adds the four-cascade shadow split to the QualityInfo nested in QualitySettingsFileManager.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.FileManagers
{
    public partial class QualitySettingsFileManager
    {
        public partial class QualityInfo
        {
            public Vector3 shadowCascade4Split;
        }
    }
}
