/*
 * Sets up a debug camera rig for an AGX-simulated vehicle that implements IAWSCameraService,
 * though most of the interface throws NotSupportedException and the SetCamera overloads do
 * nothing. InitializeInScene parents this object under the main vehicle's 3D model and removes
 * every other VPCameraController. It then deactivates cameras not tagged "Vehicle_AGX" and, when
 * an XR device is present, leaves only the first camera in cameraList enabled. Only after those
 * steps does it set IsServiceReady and raise OnServiceReady. From then on, Update places the rig
 * at a fixed local offset under the vehicle every frame, and that offset depends on whether an XR
 * device is present.
 */
using agxCollide;
using JetBrains.Annotations;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

public class DebugCameraServiceAGX : MonoBehaviour, IAWSCameraService
{
    /// <summary>
    /// Zenject fills this field; FindMainVehicle reads it during InitializeInScene, so injection
    /// must happen before the scene service is initialized.
    /// </summary>
    [Inject]
    private IVehicleService vehicleService;

    /// <summary>
    /// Cameras assigned in the Inspector. InitializeInScene changes them only in VR, where the
    /// first element is kept and all others are disabled.
    /// </summary>
    public List<Camera> cameraList;

    /// <summary>
    /// Any read of MainCamera throws NotSupportedException; callers should use cameraList instead.
    /// </summary>
    public Transform MainCamera { get
        {
            throw new NotSupportedException();
        }
    }

    /// <see cref="IAWSCameraService.MainLogicCamera"/>
    public ILogicCamera MainLogicCamera { get; private set; }

    /// <see cref="IAWSCameraService.CurrentPivot"/>
    public GameObject CurrentPivot { get; private set; }

    /// <summary>
    /// Both SetCamera overloads have empty bodies, so pivot requests are ignored and CurrentPivot
    /// keeps whatever value it already has.
    /// </summary>
    public void SetCamera(PIVOT_TYPE pivotType)
    {
    }

    public void SetCamera(PIVOT_TYPE pivotType, int position)
    {
    }

    /// <see cref="IAWSCameraService.OnCameraPivotChanged"/>
    public event CameraPivotChanged OnCameraPivotChanged;

    /// <see cref="IAWSCameraService.OnCameraCreated"/>
    public event LogicCameraCreated OnCameraCreated;

    /// <summary>
    /// No code here raises this event, OnCameraPivotChanged or OnCameraCreated; OnServiceReady is
    /// the only event this class invokes.
    /// </summary>
    public event CeilingChanged OnCeilingChanged;

    /// <see cref="IAWSCameraService.ServiceName"/>
    public string ServiceName => "DebugCameraServiceAGX";

    /// <see cref="IAWSCameraService.IsServiceReady"/>
    public bool IsServiceReady { get; private set; }

    /// <see cref="IAWSCameraService.OnServiceReady"/>
    public event ServiceReady OnServiceReady;

    /// <see cref="IAWSCameraService.OnServiceFailed"/>
    public event ServiceInitializationFailed OnServiceFailed;

    // IAWSCameraService

    public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, [CanBeNull] GameObject target, [CanBeNull] Pivot pivot)
    {
        throw new NotSupportedException();
    }

    public void ChangeBehaviour(ICameraBehaviourData behaviourData, [CanBeNull] GameObject target, [CanBeNull] Pivot pivot)
    {
        throw new NotSupportedException();
    }

    public void EnableCameras(bool enable)
    {
        throw new NotSupportedException();
    }

    public void EnablePassengerCamera(bool enable)
    {
        throw new NotSupportedException();
    }

    public void EnableCamerasWithLayer(bool enable, string layer)
    {
        throw new NotSupportedException();
    }

    public void OnBreathalyerLevel(BreathalyzerLevel level)
    {
        throw new NotSupportedException();
    }


    public void OnTirednessLevel(TirednessLevel level)
    {
        throw new NotSupportedException();
    }

    public void OnNextBreathalyerLevel(bool nextLevel)
    {
        throw new NotSupportedException();
    }

    public void OnNextTirednessLevel(bool nextLevel)
    {
        throw new NotSupportedException();
    }

    // ISceneService

    public void FinalizeInScene()
    {
        throw new NotSupportedException();
    }

    /// <see cref="ISceneService.InitializeInScene(IExerciseConfiguration)"/>
    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // Resolved through vehicleService.MainVehicle.Model3D, so a vehicle with a 3D model must
        // already exist.
        Transform vehicle=FindMainVehicle();

        // Making the rig a child of the vehicle means the localPosition written in Update is
        // measured from the vehicle model and moves with it.
        TransformUtils.AddChild(vehicle, gameObject.transform);
       
        // Other controllers are destroyed before cameras are deactivated, so their cameras are
        // gone before the tag filter runs.
        DestroyOtherCameraController();

        DeactivateOtherCameras();

        // Outside VR, cameraList is left as configured in the scene.
        if (IsVR())
        {
            bool vrActive = true;
            // The flag is true only on the first iteration. With three cameras, the first gets a
            // full-viewport rect (0,0,1,1) and stays enabled, while the second and third are
            // disabled.
            foreach(var cam in cameraList)
            {
                if (vrActive)
                {
                    cam.rect = new Rect(0,0,1,1);
                    cam.enabled = vrActive;
                    vrActive = false;
                }
                else
                {
                    cam.enabled = vrActive;
                }
            }
        }

        //Control del evento si existe
        IsServiceReady = true;
        // The event is raised only if something has subscribed, and IsServiceReady is set first so
        // handlers see the service as ready.
        if (ObjectUtil.IsNotNull(OnServiceReady)) OnServiceReady(this);
    }

    public Pivot NextPivot(PIVOT_TYPE pType)
    {
        throw new NotSupportedException();
    }

    /// <see cref="ISceneService.OnExerciseEndInScene"/>
    public void OnExerciseEndInScene()
    {
    }

    //*** FUNCIONES QUE NO TIENEN QUE ESTAR EN LA INTERFAZ. Son auxiliares o específicas de la implementación ***

    private void DestroyOtherCameraController() {
        var controllers = FindObjectsOfType<VPCameraController>();
        
        // Each remaining controller's whole GameObject is destroyed, not just the component, so
        // any children of that object go with it.
        controllers.Where(controller=>controller != gameObject.GetComponent<DebugCameraServiceAGX>() ).ToList().ForEach(controller=> Destroy(controller.gameObject));


        // Logs the total number of VPCameraController instances found, taken from the array
        // length.
        Debug.LogWarning(controllers.Length + " cameras has been destroyed by DebugCameraServiceAGX");
    }

    private void DeactivateOtherCameras()
    {
        var cameras = FindObjectsOfType<Camera>();
        // Matching cameras have their GameObject deactivated rather than only the Camera component
        // disabled, which also turns off everything else on that object.
        cameras.Where(camera => camera.gameObject.tag != "Vehicle_AGX").ToList().ForEach(camera => camera.gameObject.SetActive(false));
    }

    Transform FindMainVehicle()
    {
        return vehicleService.MainVehicle.Model3D.transform;
    }

    /// <summary>
    /// Runs every frame and overwrites any local position set elsewhere.
    /// </summary>
    private void Update()
    {
        if (IsVR())
        {
            // In VR the rig sits 0.65 units below and 0.8 units forward of the vehicle model's
            // origin, measured in the parent's local axes.
            transform.localPosition = new Vector3(0,-0.65f,0.8f);
        }
        else
        {
            transform.localPosition = new Vector3(0, 0, 0);
        }
    }


    //Funciones para simplificar el modo VR
    public bool IsVR()
    {
        // Checked on every call, so switching between VR and non-VR at runtime changes both the
        // Update offset and the result of a later InitializeInScene.
        return UnityEngine.XR.XRDevice.isPresent;
    }


    public void SetDrivingBehaviour()
    {
        throw new NotSupportedException();
    }

    public void ChangeExternalCamera(int posCamera)
    {
        throw new NotSupportedException();
    }

    public void SetDrivingCamera()
    {
        throw new NotSupportedException();
    }


    public void SetExternalCamera()
    {
        throw new NotSupportedException();
    }

    public void SetExternalCamera(int value)
    {
        throw new NotSupportedException();
    }

    public void SetTrafficCamera()
    {
        throw new NotSupportedException();
    }

    public void SetSceneCamera()
    {
        throw new NotSupportedException();
    }

    public void SetCinematicCamera()
    {
        throw new NotSupportedException();
    }
    public void SetCinematicCamera(int value)
    {
        throw new NotSupportedException();
    }
    public void RequestConfiguration()
    {
        throw new NotSupportedException();
    }

}
