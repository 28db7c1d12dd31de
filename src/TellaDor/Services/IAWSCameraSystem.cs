/*
 * Contract for building logic cameras and changing them afterwards. CreateCamera makes one from a
 * setting and camera parameters. The ApplyUsing overloads set pivot, behaviour and setting in one
 * call, on a logic camera or on a plain GameObject, while ChangePivot, ChangeRenderMode and
 * ChangeBehaviour each change one aspect.
 */
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Creates logic cameras and applies pivots, behaviours and render modes to them.
    /// </summary>
    public interface IAWSCameraSystem
    {
        void ApplyUsing(ILogicCamera camera, Pivot pivot, CAMERA_BEHAVIOUR cameraBehaviour, GameObject cameraBehaviourTarget, LogicCameraSetting setting);
        void ApplyUsing(ILogicCamera camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting);
        void ApplyUsing(GameObject camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting);
        void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type);
        void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting);
        ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams);
        void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData behaviour);
        /// <summary>
        /// Selects the behaviour by its string id instead of a behaviour data object.
        /// </summary>
        void ChangeBehaviour(ILogicCamera camera, string id);
    }
}
