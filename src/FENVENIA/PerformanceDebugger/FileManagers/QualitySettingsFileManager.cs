/*
 * Saves Unity's live quality settings to a file and loads them back into a QualityInfo object.
 * Write and Read are mirror images: each value goes out and comes back in the same order and with
 * the same type, because the file holds no field names. Enum settings are stored as their int
 * values and cast back on read. The file helpers are called statically with no handle, so each
 * Write or Read goes to the file opened last, and CloseFile ends the pass.
 */
using UnityEngine;
using FENVENIA.FileManager;

namespace FENVENIA.PerformanceDebugger.FileManagers
{
    public partial class QualitySettingsFileManager
    {
        public partial class QualityInfo
        {
            /// <summary>
            /// Holds one loaded snapshot; each field matches the QualitySettings property of the
            /// same name.
            /// </summary>
            public AnisotropicFiltering anisotropicFiltering;
            public int antiAliasing;
            public float lodBias;
            public int maximumLODLevel;
            public ShadowQuality shadows;
            public ShadowResolution shadowResolution;
            public ShadowProjection shadowProjection;
            public float shadowDistance;
            public float shadowNearPlaneOffset;
            public int shadowCascades;
            public float shadowCascade2Split;
            public int vSyncCount;
            public int pixelLightCount;
            public bool realtimeReflectionProbes;
            public int maxQueuedFrames;
        }
    
        /// <summary>
        /// Adding, removing or reordering a line here changes the file layout, and Read must be
        /// changed to match or every later field will be misread.
        /// </summary>
        public static void Write(string fileName)
        {
            // Opens the target, passing "pdqs" along with the name; every following Write goes
            // into this file until CloseFile.
            FileWriterUtils.CreateFile(fileName, "pdqs");
            // Enums go out as ints and are cast back in Read, so changing an enum's numeric values
            // makes older files load different settings.
            FileWriterUtils.Write((int)QualitySettings.anisotropicFiltering);
            FileWriterUtils.Write(QualitySettings.antiAliasing);
            FileWriterUtils.Write(QualitySettings.lodBias);
            FileWriterUtils.Write(QualitySettings.maximumLODLevel);
            FileWriterUtils.Write((int)QualitySettings.shadows);
            FileWriterUtils.Write((int)QualitySettings.shadowResolution);
            FileWriterUtils.Write((int)QualitySettings.shadowProjection);
            FileWriterUtils.Write(QualitySettings.shadowDistance);
            FileWriterUtils.Write(QualitySettings.shadowNearPlaneOffset);
            FileWriterUtils.Write(QualitySettings.shadowCascades);
            FileWriterUtils.Write(QualitySettings.shadowCascade2Split);
            // Unlike the single 2-split float above, this value is read back with ReadVector3.
            FileWriterUtils.Write(QualitySettings.shadowCascade4Split);
            FileWriterUtils.Write(QualitySettings.vSyncCount);
            FileWriterUtils.Write(QualitySettings.pixelLightCount);
            FileWriterUtils.Write(QualitySettings.realtimeReflectionProbes);
            FileWriterUtils.Write(QualitySettings.maxQueuedFrames);
            FileWriterUtils.CloseFile();
        }

        /// <summary>
        /// Returns null when the file cannot be opened; otherwise reads the values in the exact
        /// order Write produced them.
        /// </summary>
        public static QualityInfo Read(string completeFileName)
        {
            if (!FileReaderUtils.OpenFile(completeFileName))
                return null;
            QualityInfo qualityInfo = new QualityInfo();
            // The cast accepts any int, so a value outside the enum's defined members is stored
            // unchanged.
            qualityInfo.anisotropicFiltering = (AnisotropicFiltering) FileReaderUtils.ReadInt();
            qualityInfo.antiAliasing = FileReaderUtils.ReadInt();
            qualityInfo.lodBias = FileReaderUtils.ReadFloat();
            qualityInfo.maximumLODLevel = FileReaderUtils.ReadInt();
            qualityInfo.shadows = (ShadowQuality) FileReaderUtils.ReadInt();
            qualityInfo.shadowResolution = (ShadowResolution) FileReaderUtils.ReadInt();
            qualityInfo.shadowProjection = (ShadowProjection) FileReaderUtils.ReadInt();
            qualityInfo.shadowDistance = FileReaderUtils.ReadFloat();
            qualityInfo.shadowNearPlaneOffset = FileReaderUtils.ReadFloat();
            qualityInfo.shadowCascades = FileReaderUtils.ReadInt();
            qualityInfo.shadowCascade2Split = FileReaderUtils.ReadFloat();
            qualityInfo.shadowCascade4Split = FileReaderUtils.ReadVector3();
            qualityInfo.vSyncCount = FileReaderUtils.ReadInt();
            qualityInfo.pixelLightCount = FileReaderUtils.ReadInt();
            qualityInfo.realtimeReflectionProbes = FileReaderUtils.ReadBool();
            qualityInfo.maxQueuedFrames = FileReaderUtils.ReadInt();
            // Closes the file only after the last field is read; when OpenFile fails, the early
            // return comes before anything is opened.
            FileReaderUtils.CloseFile();
            return qualityInfo;
        }
    }
}
