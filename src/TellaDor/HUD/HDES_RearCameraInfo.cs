/*
 * Lists the rear camera frames on the HUD; each entry pairs a frame rectangle with its camera
 * image and a monitor index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_RearCameraInfo : AbstractHComponentDescriptor
    {
        [Header("Fork Frames Images")]
        public List<CameraFrameInfo> RearCameraFramesImages;

        /// <summary>
        /// Serializable so Unity saves and shows the list entries in the Inspector.
        /// </summary>
        [System.Serializable]
        public struct CameraFrameInfo
        {
            public RectTransform ForkFrame;
            public RawImage ForkCameraImage;
            public int MonitorIndex;
        }
    }
}
