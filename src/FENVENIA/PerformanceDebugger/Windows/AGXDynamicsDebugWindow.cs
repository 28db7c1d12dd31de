/*
 * Shows a draggable IMGUI window for tuning a running AGX vehicle: steering self-alignment,
 * motion-system acceleration factor, top speed, per-axle brake torque and an optional
 * force-feedback rolling speed. Zenject injects the input service, and once that service is ready,
 * input button 457 is subscribed to toggle the window. Each time the window opens, DoStart finds
 * the vehicle components in the scene and copies their current values into the slider fields.
 * While the window is shown, PrintWindow writes the slider values back to those components on
 * every GUI pass; brake torque is only applied when its button is pressed.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class AGXDynamicsDebugWindow : MonoBehaviour
    {
        private Vector2 size = new Vector2(250, 400);
        public Rect windowPosition;

        private VehicleDynamics.Input.PowerTrainAGX _powerTrainAGX;
        private float _selfAlignmentFactor;
        private VehicleDynamics.IStaticInfo _staticInfo;

        private float _accelMSFactor;

        private float _maxSpeed;

        /// <summary>
        /// Starts at the slider's maximum of 15000 and is not read back from the brakes in DoStart.
        /// </summary>
        private float _maxBrakeTorque = 15000;
        private int _brakeAxisIndex = 0;
        private VehicleDynamics.AGX.BrakeSystemAGX _brakeSystemAGX;

        private VehicleDynamics.ElectricForkliftFFBHardwareConnection _electricForkliftFFB;
        private float _speedPercent;

        private TellaDor.Services.IInputService inputService;
        private DiContainer container;
        
        private bool show = false;
        
        private int windowIndex = 0;

        /// <summary>
        /// Runs on every GUI event while shown, so the three factor values and the FFB percent are
        /// reassigned each call even when no slider moved.
        /// </summary>
        void PrintWindow(int windowID)
        {
            GUILayout.BeginVertical();
            
            GUILayout.Label(string.Format("Self Alignment Factor {0:0.00}", _selfAlignmentFactor));
            _selfAlignmentFactor = GUILayout.HorizontalSlider(_selfAlignmentFactor, 0, 1);
            _staticInfo.SelfAlignmentTorqueFactor = _selfAlignmentFactor;
            
            GUILayout.Label(string.Format("Motion System Accel Factor {0:0.00}", _accelMSFactor));
            _accelMSFactor = GUILayout.HorizontalSlider(_accelMSFactor, 0, 1);
            _staticInfo.AccelerationMSFactor = _accelMSFactor;
            
            GUILayout.Label(string.Format("Max Vehicle Speed {0:0}", _maxSpeed));
            _maxSpeed = GUILayout.HorizontalSlider(_maxSpeed, 0, 100);
            _powerTrainAGX.MaxSpeed = _maxSpeed;
            
            GUILayout.Label(string.Format("Max Brake Torque {0:0}", _maxBrakeTorque));
            _maxBrakeTorque = GUILayout.HorizontalSlider(_maxBrakeTorque, 0, 15000);
            
            GUILayout.Label("Brake Axis Index");
            // Text that fails to parse keeps the old index, so typing "x" or clearing the field
            // leaves the index unchanged.
            _brakeAxisIndex = int.TryParse(GUILayout.TextField(_brakeAxisIndex.ToString()), out var brakeAxisIndex) ? brakeAxisIndex : _brakeAxisIndex;
            if (GUILayout.Button("Set Max Brake Torque"))
            {
                // Torque is applied only for an index inside brakesList; for example, with 2
                // entries only 0 and 1 are accepted and anything else is ignored.
                if (_brakeAxisIndex >= 0 && _brakeAxisIndex <= _brakeSystemAGX.brakesList.Count - 1)
                    _brakeSystemAGX.brakesList[_brakeAxisIndex].MaxBrakeTorqueConfig = (int)_maxBrakeTorque;
            }

            // The force-feedback slider appears only when such a component was found in DoStart.
            if (_electricForkliftFFB != null)
            {
                GUILayout.Label(string.Format("FFB Rolling Speed Percent {0:0.00}", _speedPercent));
                _speedPercent = GUILayout.HorizontalSlider(_speedPercent, 0, 1);
                _electricForkliftFFB.RollingSpeedPercent = _speedPercent;
            }
            
            GUILayout.EndVertical();
            // Called last so the sliders and buttons above take their clicks first and the rest of
            // the window drags it.
            GUI.DragWindow();
        }

        /// <summary>
        /// Runs on every open rather than once, so the sliders always start from the components'
        /// current values.
        /// </summary>
        private void DoStart()
        {
            _powerTrainAGX = FindObjectOfType<VehicleDynamics.Input.PowerTrainAGX>();
            _brakeSystemAGX = FindObjectOfType<VehicleDynamics.AGX.BrakeSystemAGX>();
            _electricForkliftFFB = FindObjectOfType<VehicleDynamics.ElectricForkliftFFBHardwareConnection>();
            
            // The power train is also used through its IStaticInfo view, so both references point
            // at the same object.
            _staticInfo = _powerTrainAGX;
            _selfAlignmentFactor = _staticInfo.SelfAlignmentTorqueFactor;
            _accelMSFactor = _staticInfo.AccelerationMSFactor;
            
            _maxSpeed = _powerTrainAGX.MaxSpeed;
            
            // Falls back to 0 when no force-feedback component exists, and then that slider is
            // never drawn.
            _speedPercent = _electricForkliftFFB != null ? _electricForkliftFFB.RollingSpeedPercent : 0f;
        }
        /// <summary>
        /// Drops the component references when this object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            _staticInfo = null;
            _powerTrainAGX = null;
            _electricForkliftFFB = null;
        }

        /// <summary>
        /// If the input service is already ready, the button is subscribed now; otherwise
        /// subscription waits for the service's ready event.
        /// </summary>
        [Inject]
        private void OnInject(TellaDor.Services.IInputService inputService, DiContainer container)
        {
            this.inputService = inputService;
            this.container = container;

            if (inputService.IsServiceReady)
                InitSystem(null);
            else
                inputService.OnServiceReady += InitSystem;
        }

        /// <summary>
        /// A null argument means a direct call from OnInject; a non-null one means the ready event
        /// fired, so the handler unsubscribes to run only once.
        /// </summary>
        private void InitSystem(TellaDor.Services.IService service)
        {
            if (service != null)
                inputService.OnServiceReady -= InitSystem;
            
            inputService.SubscribeButtonPressed(ShowWindow, 457);
        }

        /// <summary>
        /// Each press flips visibility; only the change to visible reloads values from the scene.
        /// </summary>
        private void ShowWindow(InputEventData data)
        {
            show = !show;

            if (show)
            {
                DoStart();
            }
        }
        
        void OnGUI()
        {
            if (show)
            {
                // Uses the fixed window ID 0, and GUI.Window returns the dragged rectangle, which
                // is stored so the position is kept between frames.
                windowPosition = GUI.Window(windowIndex, windowPosition, PrintWindow, "AGX Debug Window");
            }
        }
    }
}
