/*
 * Saves the near and far clip planes of every camera when the volume is entered, and writes them
 * back when it is left. GetCurrentValues snapshots Camera.allCameras together with two parallel
 * lists of their planes, index for index, and SetOldValues restores from that snapshot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public class ClipPlaneVolumeBehaviour : BaseVolumeBehaviour
    {
        public bool changeNear = false;
        public float near = 0;

        public bool changeFar = false;
        public float far = 0;

        private List<Camera> cameras = new List<Camera>();
        private List<float> nears = new List<float>();
        private List<float> fars = new List<float>();

        public override void SetInsideBehaviour()
        {
            GetCurrentValues();
        }

        public override void SetOutsideBehaviour()
        {
            SetOldValues();
        }

        private void SetNewValues()
        {
            for (int i = 0, cc = cameras.Count; i < cc; i++)
            {
                cameras[i].nearClipPlane = near;
                cameras[i].farClipPlane = far;
            }
        }

        /// <summary>
        /// Before any inside call the lists are empty, so an outside call does nothing; cameras
        /// created after entering are not in the snapshot and keep their planes.
        /// </summary>
        private void SetOldValues()
        {
            for (int i = 0, cc = cameras.Count; i < cc; i++)
            {
                cameras[i].nearClipPlane = nears[i];
                cameras[i].farClipPlane = fars[i];
            }
        }

        private void GetCurrentValues()
        {
            cameras = new List<Camera>(Camera.allCameras);
            // All three lists are rebuilt together, so nears[i] and fars[i] always belong to
            // cameras[i].
            nears = new List<float>(cameras.Count);
            fars = new List<float>(cameras.Count);

            for (int i = 0, cc = cameras.Count; i < cc; i++)
            {
                nears.Add(cameras[i].nearClipPlane);
                fars.Add(cameras[i].farClipPlane);
            }
        }
    }
}
