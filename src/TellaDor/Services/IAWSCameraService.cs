/*
 * Contract of the scene camera service. MainCamera and MainLogicCamera are the driving view, and
 * CurrentPivot is the active pivot. SetCamera switches pivots by type and optionally by position,
 * ChangeBehaviour swaps how the camera follows a target, and the breathalyzer and tiredness calls
 * pass impairment levels to the camera.
 */
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The scene's camera: the driving view, the other pivots, and the camera prefab configurator.
    /// </summary>
    public interface IAWSCameraService : ISceneService
    {
        Transform MainCamera { get; }
        ILogicCamera MainLogicCamera { get; }
        GameObject CurrentPivot { get; }

        event CameraPivotChanged OnCameraPivotChanged;
        event LogicCameraCreated OnCameraCreated;
        event CeilingChanged OnCeilingChanged;

        void SetDrivingCamera();
        void SetCamera(PIVOT_TYPE pivotType);
        void SetCamera(PIVOT_TYPE pivotType, int position);
        void RequestConfiguration();
        Pivot NextPivot(PIVOT_TYPE pType);
        void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot);
        void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot);
        void EnableCameras(bool enable);
        void EnablePassengerCamera(bool enable);
        void EnableCamerasWithLayer(bool enable, string layer);
        void OnBreathalyerLevel(BreathalyzerLevel level);
        void OnTirednessLevel(TirednessLevel level);
        void OnNextBreathalyerLevel(bool nextLevel);
        void OnNextTirednessLevel(bool nextLevel);
    }
}
