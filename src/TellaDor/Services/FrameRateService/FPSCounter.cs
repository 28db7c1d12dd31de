/*
 * Counts frames over fixed half-second windows of real time and derives the frame rate from each
 * window. It also keeps the minimum, the maximum and the average of all windows. An IMGUI box
 * shows these numbers while the overlay is toggled on. Initialize must be called with the input
 * service. It subscribes the toggle to an input action either at once or when the input service
 * reports ready, and OnDestroy removes both subscriptions.
 */
using Zenject;
using UnityEngine;

namespace TellaDor.Services.FrameRateService
{
    public class FPSCounter : MonoBehaviour
    {
        private IInputService _inputService;
        /// <summary>
        /// Input action id used for both subscribing and unsubscribing the toggle.
        /// </summary>
        private const int actionFPSCounter = 458;

        public int CurrentFps { get; private set; }

        /// <summary>
        /// Starts false, so the overlay is hidden until the first press.
        /// </summary>
        public bool _enabled =  false;

        private const float FpsMeasurePeriod = 0.5f;

        /// <summary>
        /// The minimum starts at 100, so it only drops once a window measures below 100. The
        /// maximum starts at 0.
        /// </summary>
        private float _minFps = 100f;
        private float _maxFps = 0;
        private float _averageFps = 0;
        private int _fpsAccumulator = 0;
        private float _fpsNextPeriod = 0;

        private int _timesCalculate = 0;
        private int _totalFps = 0;
        
        public void Initialize(IInputService inputService)
        {
            _inputService = inputService;
            
            if (_inputService.IsServiceReady)
                _inputService.SubscribeButtonPressed(FPSCounterEnabled, actionFPSCounter);
            else
                SubscribeToButton();
            
            // The first window closes half a second after Initialize.
            _fpsNextPeriod = Time.realtimeSinceStartup + FpsMeasurePeriod;
        }

        private void SubscribeToButton()
        {
            _inputService.OnServiceReady += InputServiceOnServiceReady;
        }

        private void InputServiceOnServiceReady(IService service)
        {
            _inputService.SubscribeButtonPressed(FPSCounterEnabled, actionFPSCounter);
        }

        private void FPSCounterEnabled(InputEventData inputEventData)
        {
            // Each press flips visibility.
            _enabled = !_enabled;
        }

        private void OnDestroy()
        {
            // Both handlers are removed because Initialize may have taken either subscription
            // path.
            if (_inputService != null)
            {
                _inputService.UnsubscribeButtonPressed(FPSCounterEnabled, actionFPSCounter);
                _inputService.OnServiceReady -= InputServiceOnServiceReady;
            }
        }

        void Update ()
        {
            // Measure average frames per second
            _fpsAccumulator++;
            if (Time.realtimeSinceStartup > _fpsNextPeriod)
            {
                // Example: 31 frames in one window gives 31 / 0.5 = 62, truncated to int.
                CurrentFps = (int)(_fpsAccumulator / FpsMeasurePeriod);
                _fpsAccumulator = 0;
                // The deadline advances by a fixed step rather than being reset to the current
                // time, which keeps windows evenly spaced.
                _fpsNextPeriod += FpsMeasurePeriod;

                if (CurrentFps < _minFps)
                    _minFps = CurrentFps;
                if (CurrentFps > _maxFps)
                    _maxFps = CurrentFps;

                // statistics
                _timesCalculate++;
                _totalFps += CurrentFps;
                // Mean over every window since start. Example: windows of 60 and 50 give 110 / 2 =
                // 55.
                _averageFps = (float)_totalFps / _timesCalculate;
            }
        }

        void OnGUI()
        {
            // Nothing is drawn while the toggle is off.
            if (!_enabled)
                return;            
            
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Label( CurrentFps + " FPS");
            GUILayout.Label( _minFps + " Min");
            GUILayout.Label( _maxFps + " Max");
            GUILayout.Label( _averageFps + " Average");
            GUILayout.EndVertical();
        }
    }
}
