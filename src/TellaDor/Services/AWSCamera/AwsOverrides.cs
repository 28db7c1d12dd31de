/*
 * Lets a pivot substitute a different camera behaviour per pivot type. OverridePivotInPI works
 * only in instructor mode: it caches a child object of the main vehicle's camera pivot descriptor,
 * either at once or when the vehicle service becomes ready, and listens for pivot changes from the
 * optional PI/PO camera service. When the changed pivot has this object's id and an override entry
 * matches the pivot type, it asks the camera system to apply that behaviour with the PI or PO
 * setting for the logical camera type. OverrideBehaviour only offers lookup of its entries by
 * pivot type.
 */
using TellaDor.SimulatorModes;
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.AWSCamera
{

    [RequireComponent(typeof(Pivot))]
    public class OverridePivotInPI : MonoBehaviour
    {
        const String logTag = "OverridePivotInPI";
        [HideInInspector]
        public List<OverridePivotInPIType> Pivots = new List<OverridePivotInPIType>();

        /// <summary>
        /// These stay null outside instructor mode, and the two optional services may also stay
        /// null when they are not bound.
        /// </summary>
        IAWSPIPOCameraService _pipoCameraService;
        IAWSCameraSystem _cameraSystem;
        IVehicleService _vehicleService;

        GameObject vehicleGO;

        Pivot localPivot;

        void Awake()
        {
            localPivot = GetComponent<Pivot>();
        }

        /// <summary>
        /// Outside instructor mode it returns before storing services or subscribing, so the
        /// handlers never run and OnDestroy finds nothing to remove.
        /// </summary>
        [Inject]
        void Resolve([InjectOptional]IAWSPIPOCameraService pipoCameraService, IVehicleService vehicleService, [InjectOptional] IAWSCameraSystem cameraSystem, ISimulatorModes simMode)
        {
            if (!simMode.IsInstructorMode())
                return;

            _pipoCameraService = pipoCameraService;
            _cameraSystem = cameraSystem;
            _vehicleService = vehicleService;

            // If the vehicle is ready the child is read at once; otherwise HandleOnServiceReady
            // reads it later.
            if (_vehicleService.IsServiceReady)
            {
                vehicleGO = _vehicleService.MainVehicle.GetComponentInVehicle<PICameraPivotDescritor>().transform.GetChild(0).gameObject;
            }
            else
                _vehicleService.OnServiceReady += HandleOnServiceReady;



            if (_pipoCameraService != null) { _pipoCameraService.OnCameraPivotChanged += HandleOnCameraPivotChanged; }
        }

        void HandleOnServiceReady(IService service)
        {
            // Unsubscribes first so the handler runs only once.
            _vehicleService.OnServiceReady -= HandleOnServiceReady;
            vehicleGO = _vehicleService.MainVehicle.GetComponentInVehicle<PICameraPivotDescritor>().transform.GetChild(0).gameObject;
        }

        void HandleOnCameraPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE type)
        {
            // Compares string ids, so any Pivot with the same Id triggers the override, not only
            // the one on this GameObject.
            if (pivot != null && localPivot != null && pivot.Id == localPivot.Id)
            {
                OverridePivotInPIType overCamBehaviour = GetOverridePivotTypeInfo(type);

                // PI and PI_EXTERNAL cameras use the PI setting, PO and PO_EXTERNAL cameras use
                // the PO setting, and other camera types get no override.
                if (logicCamera.Setting.CameraType == LOGIC_CAMERAS.PI || logicCamera.Setting.CameraType == LOGIC_CAMERAS.PI_EXTERNAL)
                {
                    if (overCamBehaviour != null)
                    {
                        Debug.Log(string.Format("Apply using [{0}] in pivot [{1}-{2}] in PI", overCamBehaviour.OverridePICameraSetting, pivot.Id, type));
                        _cameraSystem.ApplyUsing(logicCamera, pivot, overCamBehaviour.OverrideCameraBehaviour, pivot.gameObject, overCamBehaviour.OverridePICameraSetting);
                    }
                }

                if (logicCamera.Setting.CameraType == LOGIC_CAMERAS.PO || logicCamera.Setting.CameraType == LOGIC_CAMERAS.PO_EXTERNAL)
                {
                    if (overCamBehaviour != null)
                    {
                        Debug.Log(string.Format("Apply using [{0}] in pivot [{1}-{2}] in PO", overCamBehaviour.OverridePOCameraSetting, pivot.Id, type));
                        _cameraSystem.ApplyUsing(logicCamera, pivot, overCamBehaviour.OverrideCameraBehaviour, pivot.gameObject, overCamBehaviour.OverridePOCameraSetting);
                    }

                }
            }
        }

        /// <summary>
        /// Returns the first entry with a matching type, or null, so later duplicates are ignored.
        /// </summary>
        OverridePivotInPIType GetOverridePivotTypeInfo(PIVOT_TYPE ptype)
        {
            for (var i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].pivotType == ptype)
                    return Pivots[i];
            }
            return null;
        }

        void OnDestroy()
        {
            // Detaches from the service so it stops calling into this destroyed component.
            if (_pipoCameraService != null) _pipoCameraService.OnCameraPivotChanged -= HandleOnCameraPivotChanged;
        }
    }

    [Serializable]
    public class OverridePivotInPIType
    {
        public CAMERA_BEHAVIOUR OverrideCameraBehaviour;
        public BEHAVIOUR_TARGET BehaviourTarget;
        public LogicCameraSetting OverridePICameraSetting;
        public LogicCameraSetting OverridePOCameraSetting;
        /// <summary>
        /// The constructor overwrites this initializer value.
        /// </summary>
        public PIVOT_TYPE pivotType = PIVOT_TYPE.DRIVING;

        public OverridePivotInPIType(PIVOT_TYPE pivotType)
        {
            this.pivotType = pivotType;
        }
    }



    [RequireComponent(typeof(Pivot))]
    public class OverrideBehaviour : MonoBehaviour
    {
        [HideInInspector]
        public List<OverrideBehaviourType> Pivots = new List<OverrideBehaviourType>();

        Pivot localPivot;

        void Awake()
        {
            localPivot = GetComponent<Pivot>();
        }

        [Inject]
        void Resolve(ISimulatorModes simMode)
        {
            if (!simMode.IsReplayMode() && !simMode.IsInstructorMode())
            {
            }
        }

        /// <summary>
        /// Same first-match-or-null lookup as GetOverridePivotTypeInfo, keyed on PivotType.
        /// </summary>
        public OverrideBehaviourType GetOverrideBehaviourType(PIVOT_TYPE ptype)
        {
            for (var i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].PivotType == ptype)
                    return Pivots[i];
            }
            return null;
        }

    }

    [Serializable]
    public class OverrideBehaviourType
    {
        public PIVOT_TYPE PivotType;
        public CAMERA_BEHAVIOUR OverrideCameraBehaviour;
        public CAMERA_BEHAVIOUR OverrideCameraBehaviourVR;

        public OverrideBehaviourType(PIVOT_TYPE pivotType)
        {
            PivotType = pivotType;
        }
    }
}
