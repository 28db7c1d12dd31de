using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Core.CullingSystem
{
    [RequireComponent(typeof(CullingQueue))]
    [RequireComponent(typeof(CullingDebugger))]
    public class CullingManager : MonoBehaviour
    {
        [SerializeField] public float[] lodDistances = new float[7];
        [SerializeField] public OcclusionSettings ocSettings = new OcclusionSettings();
        [SerializeField] public int eventSize = 250;

        public bool debug = false;

        private CullingEventStack eventStack;
        private CullingEventStack secundaryEventStack;

        private List<CullingGroup> cullingGroups;

        private CullingSphere[] cullingSpheres;
        private CullingVolume[] cullingVolumes;
        private BoundingSphere[] boundingSpheres;
        private List<CullingCamera> notAddedCameras = new List<CullingCamera>();
        private List<CullingCamera> addedCameras = new List<CullingCamera>();

        private CullingDebugger debugger;

        public CullingSphere[] CullingSpheres => cullingSpheres;

        private CullingQueue queue;
        private bool initialized = false;

        #region Public Methods
        
        [ContextMenu("Initialize")]
        public void InitializeCulling()
        {
            cullingGroups = new List<CullingGroup>();
            queue = GetComponent<CullingQueue>();
            queue.Initialize();
            cullingSpheres = FindCullingSpheres();
            InitializeCullingSpheres(cullingSpheres);
            boundingSpheres = GenerateBoundingSpheres(cullingSpheres);
            cullingVolumes = FindCullingVolumes();
            InitializeCullingVolumes(cullingVolumes);
            eventStack = new CullingEventStack(cullingSpheres.Length);
            secundaryEventStack = new CullingEventStack(cullingSpheres.Length*2);
            debugger = GetComponent<CullingDebugger>();
            debugger.InitializeDebugger();
            initialized = true;
            AddEarlyCameras();
        }

        private void AddEarlyCameras()
        {
            foreach (var cullingCamera in notAddedCameras) cullingCamera.AddCamera();
            notAddedCameras.Clear();
        }

        public void AddCamera(CullingCamera cullingCamera, Camera camera, float[] cameraLodDistances, bool overrideCullDistances)
        {
            if (!initialized)
            {
                notAddedCameras.Add(cullingCamera);
                return;
            }
            addedCameras.Add(cullingCamera);
            cullingGroups.Add(GenerateCullingGroup(boundingSpheres, camera, overrideCullDistances ? cameraLodDistances : lodDistances));
            AddCameraToVolumes(camera);
            StartCoroutine(InitializeCamera(camera));
        }

        private void AddCameraToVolumes(Camera camera)
        {
            foreach (CullingVolume volume in cullingVolumes)
            {
                volume.AddCamera(camera);
            }
        }
        
        private IEnumerator InitializeCamera(Camera camera)
        {
            camera.enabled = false;
            yield return null;
            camera.enabled = true;
        }

        private void OnDestroy()
        {
            if (initialized) FinalizeCulling();
        }
        
        #region Culling Finalize Methods
        
        [ContextMenu("Finalize")]
        public void FinalizeCulling()
        {
            initialized = false;
            debugger.FinalizeDebugger();
            queue.Release();
            DisposeCullingGroups();
            notAddedCameras.Clear();
            addedCameras.Clear();
            cullingSpheres = null;
            boundingSpheres = null;
            cullingVolumes = null;
        }

        public void RestartCullingCameras()
        {
            DisposeCullingGroups();
            cullingGroups = new List<CullingGroup>();
            notAddedCameras.AddRange(addedCameras);
            addedCameras.Clear();
            AddEarlyCameras();
        }

        private void DisposeCullingGroups()
        {
            foreach (CullingGroup cullingGroup in cullingGroups)
            {
                cullingGroup.onStateChanged = null;
                cullingGroup.Dispose();
            }
            cullingGroups.Clear();
            cullingGroups = null;
        }
        #endregion

        #region Culling Initialize Methods
        private CullingSphere[] FindCullingSpheres()
        {
            return FindObjectsOfType<CullingSphere>();
        }
        
        private CullingVolume[] FindCullingVolumes()
        {
            return FindObjectsOfType<CullingVolume>();
        }

        private void InitializeCullingSpheres(CullingSphere[] spheres)
        {
            foreach (CullingSphere sphere in spheres)
            {
                if (sphere == null)
                {
                    Debug.LogWarning("[Culling System] Null Sphere");
                    continue;
                }
                sphere.Initialize(queue,ocSettings);
            }
        }

        private void InitializeCullingVolumes(CullingVolume[] volumes)
        {
            foreach (CullingVolume volume in volumes)
            {
                if (volume == null)
                {
                    Debug.LogWarning("[Culling System] Null Volume");
                    continue;
                }

                volume.Initialize(queue, ocSettings);
            }
        }

        private BoundingSphere[] GenerateBoundingSpheres(CullingSphere[] spheres)
        {
            BoundingSphere[] boundingSpheres = new BoundingSphere[spheres.Length];
            for (int i = 0; i < spheres.Length; i++)
            {
                boundingSpheres[i] = new BoundingSphere(spheres[i].PackedSphere());
            }

            return boundingSpheres;
        }

        private CullingGroup GenerateCullingGroup(BoundingSphere[] boundingSpheres, Camera camera, float[] distances)
        {
            CullingGroup cullingGroup = new CullingGroup();
            cullingGroup.targetCamera = camera;
            cullingGroup.SetBoundingSpheres(boundingSpheres);
            cullingGroup.SetBoundingSphereCount(boundingSpheres.Length);
            cullingGroup.SetBoundingDistances(distances);
            cullingGroup.SetDistanceReferencePoint(camera.transform);
            cullingGroup.onStateChanged += (cullingEvent) => EnqueueOnStateChanged(camera, cullingEvent);
            return cullingGroup;
        }
        #endregion

        #region State Changing

        private void EnqueueOnStateChanged(Camera camera, CullingGroupEvent cullingEvent)
        {
            if (!eventStack.IsFull()) eventStack.Push(camera, cullingEvent);
            else secundaryEventStack.Push(camera, cullingEvent);
        }
        #endregion

        #endregion
        
        private void ApplyOnStateChanged(CullingEvent cullingEvent)
        {
            cullingSpheres[cullingEvent.@event.index].OnStateChanged(cullingEvent.camera,cullingEvent.@event.isVisible,(LodLevel) cullingEvent.@event.currentDistance);
            if (debug) debugger.OnChangeSphere(cullingSpheres[cullingEvent.@event.index]);
        }

        private void Update()
        {
            if (!initialized) return;
            while (eventStack.Any())
            {
                ApplyOnStateChanged(eventStack.Pop());
            }

            while (!eventStack.IsFull() && secundaryEventStack.Any())
            {
                eventStack.Push(secundaryEventStack.Pop());
            }
        }
    }
}
