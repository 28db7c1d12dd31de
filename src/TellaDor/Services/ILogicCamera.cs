/*
 * Contract for one logic camera rig. Its cameras are split by group: environment, effects, global
 * and vehicle. It carries a pivot, a behaviour and a perception controller. ChangeRenderMode
 * finishes through a callback that receives the camera, and the two flags switch free-camera input
 * and behaviour updates on or off.
 */
using System;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A camera rig made from a logic camera setting: its cameras per layer, its pivot, its behaviour
    /// and the driver-impairment effects.
    /// </summary>
    public interface ILogicCamera
    {
        GameObject CameraGameObject { get; }
        LogicCameraSetting Setting { get; }
        Camera[] EnvironmentCameras { get; }
        Camera[] EffectsCameras { get; }
        Camera[] GlobalCameras { get; }
        Camera[] VehicleCameras { get; }
        ICameraBehaviourData CurrentBehaviour { get; }
        bool EnableFreeCameraInputEvents { get; set; }
        bool EnableBehaviourUpdates { get; set; }
        global::Perception.ICameraPerceptionController PerceptionController { get; }

        void ChangeBehaviour(ICameraBehaviourData behaviour);
        void ChangePivot(Pivot pivot, PIVOT_TYPE type);
        void ChangeRenderMode(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction);
        void EnableInstancedCameras(bool enable);
        void ApplyBreathalyerLevel(BreathalyzerLevel level);
        void ApplyTirednessLevel(TirednessLevel level);
        void ApplyNextBreathalyerLevel(bool nextLevel);
        void ApplyNextTirednessLevel(bool nextLevel);
    }
}
