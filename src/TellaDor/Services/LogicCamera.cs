using System;
using System.Linq;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The camera rig made from a logic camera prefab: the cameras under it, placed on the pivot it is
    /// given with the pivot's offsets, rendering with its current setting and behaviour.
    /// </summary>
    public class LogicCamera : MonoBehaviour, ILogicCamera
    {
        public GameObject CameraGameObject => gameObject;
        public LogicCameraSetting Setting { get; private set; }
        public Camera[] EnvironmentCameras { get; private set; } = new Camera[0];
        public Camera[] EffectsCameras { get; private set; } = new Camera[0];
        public Camera[] GlobalCameras { get; private set; } = new Camera[0];
        public Camera[] VehicleCameras { get; private set; } = new Camera[0];
        public ICameraBehaviourData CurrentBehaviour { get; private set; }

        /// <summary>
        /// The free camera moves by input only while the rig's FSM bool says so.
        /// </summary>
        public bool EnableFreeCameraInputEvents
        {
            get => enableFreeCameraInputEvents;
            set
            {
                enableFreeCameraInputEvents = value;
                var inputs = GetComponent<PlayMakerFSM>()?.Fsm.GetFsmBool(FreeBehaviour.ENABLE_INPUTS);
                if (inputs != null)
                    inputs.Value = value;
            }
        }
        public bool EnableBehaviourUpdates { get; set; } = true;
        public BreathalyzerLevel BreathalyzerLevel { get; private set; }
        public TirednessLevel TirednessLevel { get; private set; }

        public global::Perception.ICameraPerceptionController PerceptionController => GetComponentInChildren<global::Perception.ICameraPerceptionController>();

        /// <summary>
        /// The factory binds the setting in the camera's own container; a template made without one
        /// keeps none until its render mode is changed.
        /// </summary>
        [Inject]
        private void Construct([InjectOptional] LogicCameraSetting setting)
        {
            EnvironmentCameras = GetComponentsInChildren<Camera>(true);
            if (setting != null)
                ApplySetting(setting);
        }

        /// <summary>
        /// The FSM variable the behaviour actions read their data from.
        /// </summary>
        public const string BehaviourDataVariable = "cameraBehaviourData";

        private bool enableFreeCameraInputEvents;
        private bool behaviourEntered;

        /// <summary>
        /// The rig's FSM enters the behaviour's state (named after it), whose actions then move the
        /// camera; a rig without an FSM only keeps the behaviour.
        /// </summary>
        public void ChangeBehaviour(ICameraBehaviourData behaviour)
        {
            CurrentBehaviour = behaviour;
            var fsm = GetComponent<PlayMakerFSM>();
            if (fsm == null)
                return;
            fsm.FsmVariables.GetFsmObject(BehaviourDataVariable).Value = behaviour as UnityEngine.Object;
            fsm.SendEvent(behaviour.Behaviour.ToString());
            behaviourEntered = true;
        }

        /// <summary>
        /// The pose the behaviour's actions gave the camera, once they have run.
        /// </summary>
        private void LateUpdate()
        {
            if (!behaviourEntered)
                return;
            behaviourEntered = false;
            Debug.Log($"{name} behaviour [{CurrentBehaviour.Behaviour}] at {transform.position} rotation {transform.eulerAngles}");
        }

        /// <summary>
        /// The rig is parented to the pivot at the offsets of the pivot's entry for the type; a pivot
        /// without that entry puts it at the pivot's origin.
        /// </summary>
        public void ChangePivot(Pivot pivot, PIVOT_TYPE type)
        {
            if (pivot == null)
                return;
            var info = pivot.GetPivotTypeInfo(type);
            transform.SetParent(pivot.transform, false);
            transform.localPosition = info != null ? info.PositionOffset : Vector3.zero;
            transform.localRotation = Quaternion.Euler(info != null ? info.RotationOffset : Vector3.zero);
        }

        public void ChangeRenderMode(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction)
        {
            ApplySetting(setting);
            changeRenderModeCompleteAction?.Invoke(this);
        }

        private void ApplySetting(LogicCameraSetting setting)
        {
            Setting = setting;
            foreach (var camera in EnvironmentCameras)
                camera.fieldOfView = setting.FieldOfView;
        }

        public void EnableInstancedCameras(bool enable)
        {
            foreach (var camera in EnvironmentCameras)
                camera.enabled = enable;
        }

        /// <summary>
        /// Only the cameras on the named layer are switched.
        /// </summary>
        public void EnableInstancedCamerasWithLayer(bool enable, string layer)
        {
            foreach (var camera in EnvironmentCameras.Where(c => LayerMask.LayerToName(c.gameObject.layer) == layer))
                camera.enabled = enable;
        }

        /// <summary>
        /// The impairment levels are kept for the vision effects of the driver's view.
        /// </summary>
        public void ApplyBreathalyerLevel(BreathalyzerLevel level) => BreathalyzerLevel = level;
        public void ApplyTirednessLevel(TirednessLevel level) => TirednessLevel = level;
        public void ApplyNextBreathalyerLevel(bool nextLevel) { }
        public void ApplyNextTirednessLevel(bool nextLevel) { }
    }
}
