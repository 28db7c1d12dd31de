/*
 * Sets up and serves VR from configuration values. The constructor reads whether VR is enabled
 * and, if it is not, disables XR and stops. Otherwise it creates a persistent root for tracked
 * devices and starts a coroutine that loads the configured XR device and sets resolution and
 * quality. GlobalInitialization later creates the debug tracked devices and raises OnServiceReady
 * after a short wait, or at once when VR is off. Calibration data are read from a
 * semicolon-separated file into two dictionaries keyed by calibrable piece, and the getters fall
 * back to INVALID_POSITION.
 */
using TellaDor.Configuration;
using System;
using UnityEngine;
using UnityEngine.XR;

namespace TellaDor.Services.VR
{
    public partial class GlobalVRService : IGlobalVRService
    {
        IConfiguration _configuration;
        ICoroutineService _coroutine;
        GameObject _debugVr;
        Transform _debugVrPosition;
        GameObject _rootTrackedDevices;

        public string ServiceName { get; private set; }
        public bool IsServiceReady { get; private set; }
        public bool VREnabled { get; private set; }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public GlobalVRService(IConfiguration configuration, ICoroutineService coroutine)
        {
            _calibratedPositions = new System.Collections.Generic.Dictionary<CalibrableObject.CalibrablePiece, Vector3>();
            _calibratedRotations = new System.Collections.Generic.Dictionary<CalibrableObject.CalibrablePiece, Vector3>();

            this._configuration = configuration;

            int vrEnable;
            // A missing key leaves VREnabled false, so VR is off by default; any non-zero value
            // turns it on.
            if (_configuration.TryGetValue("Configuration_Uses_VR", out vrEnable))
                VREnabled = (vrEnable != 0);

            if (!VREnabled)
            {
                XRSettings.enabled = false;
                // Returning here leaves _coroutine and _rootTrackedDevices null, which is why
                // later methods check VREnabled.
                return;
            }

            this._coroutine = coroutine;
            _rootTrackedDevices = GameObject.Instantiate(Resources.Load<GameObject>("TrackedDevicesRoot"));
            // Kept across scene loads, so SetDebugCenter can still fall back to it.
            GameObject.DontDestroyOnLoad(_rootTrackedDevices);
            _coroutine.StartCoroutine(this, InitVR());
        }

        System.Collections.Generic.IEnumerator<float> InitVR()
        {
            XRSettings.LoadDeviceByName(GetVRDevice());

            // XRSettings.LoadDeviceByName takes effect on the next frame, so XR is enabled only
            // after one frame.
            yield return CoroutineUtils.WaitForTheNextFrame();

            XRSettings.enabled = true;
            SetVRResolution();

            // Quality level 0 when an XR device is present, 1 otherwise.
            QualitySettings.SetQualityLevel(XRDevice.isPresent ? 0 : 1, applyExpensiveChanges: true);
        }

        public void GlobalInitialization()
        {
            if (!VREnabled)
            {
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);

                return;
            }

            _coroutine.StartCoroutine(this, Initialize());
        }

        System.Collections.Generic.IEnumerator<float> Initialize()
        {
            _debugVr = GameObject.Instantiate(Resources.Load<GameObject>("TrackedDevices"));

            // Default state for the tracking space
            SteamVR_Render.instance.trackingSpace = Valve.VR.ETrackingUniverseOrigin.TrackingUniverseSeated;

            yield return CoroutineUtils.WaitForSeconds(0.5f); // wait for a half second to make sure that the controllers have been detected
            // Once the wait is over, the debug devices are hidden by default.
            DebugBaseStations(false);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        string GetVRDevice()
        {
            string device = "OpenVR";

            try
            {
                // If the key is missing or its value is empty, the "OpenVR" default is restored,
                // as it is after an exception.
                if (!_configuration.TryGetValue("Configuration_VR_Device", out device) || string.IsNullOrEmpty(device))
                    device = "OpenVR";
            }
            catch (Exception)
            {
                device = "OpenVR";
            }

            return device;
        }

        void SetVRResolution()
        {
            Resolution currentResolution = Screen.currentResolution;
            try
            {
                int confValue;
                // Each axis is overridden on its own, so a missing key keeps the current screen
                // value; an exception restores both axes.
                if (_configuration.TryGetValue("Configuration_VR_Resolution_X", out confValue)) currentResolution.width = confValue;
                if (_configuration.TryGetValue("Configuration_VR_Resolution_Y", out confValue)) currentResolution.height = confValue;
            }
            catch (Exception)
            {
                currentResolution = Screen.currentResolution;
            }

            Screen.SetResolution(currentResolution.width, currentResolution.height, Screen.fullScreen);
        }

        public void LoadCalibration()
        {
            LoadCalibratedValues();
        }
        public void LoadCalibration(string vehicle)
        {
            LoadCalibratedValues(vehicle);
        }

        void LoadCalibratedValues(string vehicle = "")
        {
            _calibratedPositions.Clear();
            _calibratedRotations.Clear();
            // An empty vehicle reads calibration.vrc; vehicle truck reads truck_calibration.vrc.
            string filename = vehicle == string.Empty ? "calibration.vrc" : vehicle + "_calibration.vrc";

            // Without the file both dictionaries stay empty, so every getter returns
            // INVALID_POSITION.
            if (!System.IO.File.Exists(Application.dataPath + "/../Temp/" + filename))
                return;

            using (System.IO.StreamReader sr = new System.IO.StreamReader(Application.dataPath + "/../Temp/" + filename))
            {
                while (!sr.EndOfStream)
                {
                    string linea = sr.ReadLine();
                    // Line layout is piece id, then position x;y;z, then rotation x;y;z. Example:
                    // 2;0.1;1.2;0.4;0;90;0 gives piece 2 position (0.1, 1.2, 0.4) and rotation (0,
                    // 90, 0); a later line for the same piece overwrites earlier ones.
                    string[] calibrationInfo = linea.Split(';');

                    _calibratedPositions[(CalibrableObject.CalibrablePiece)Int32.Parse(calibrationInfo[0])] = new Vector3(
                        float.Parse(calibrationInfo[1]),
                        float.Parse(calibrationInfo[2]),
                        float.Parse(calibrationInfo[3]));

                    _calibratedRotations[(CalibrableObject.CalibrablePiece)Int32.Parse(calibrationInfo[0])] = new Vector3(
                        float.Parse(calibrationInfo[4]),
                        float.Parse(calibrationInfo[5]),
                        float.Parse(calibrationInfo[6]));
                }
            }
        }

        public bool UsesLeapMotion()
        {
            return ConfigUsesLeapMotion();
        }

        public bool IsVR()
        {
            // Reports whether an XR device is present, not the configuration flag.
            return XRDevice.isPresent;
        }

        public void DebugBaseStations(bool debug)
        {
            // Any exception, for example when _debugVr has not been created yet, is swallowed and
            // the rest of the call is skipped.
            try
            {
                if (_debugVrPosition != null)
                {
                    // Moves the debug devices under the current debug center and zeroes their
                    // local offset.
                    _debugVr.transform.parent = _debugVrPosition;
                    TransformUtils.ResetLocalTransform(_debugVr.transform);
                }
                _debugVr.SetActive(debug);
            }
            catch { }
        }

        public void SetDebugCenter(Transform parent)
        {
            if (!VREnabled)
                return;

            // A null parent falls back to the tracked devices root and hides the debug devices;
            // with a parent they stay visible only if they are already active.
            _debugVrPosition = (parent == null) ? _rootTrackedDevices.transform : parent;
            DebugBaseStations(parent != null && _debugVr.activeInHierarchy);
        }

        public Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece)
        {
            if (_calibratedPositions.ContainsKey(piece))
                return _calibratedPositions[piece];

            return CalibrableObject.INVALID_POSITION;
        }

        public Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece)
        {
            if (_calibratedRotations.ContainsKey(piece))
                return _calibratedRotations[piece];

            // Missing rotations also fall back to INVALID_POSITION.
            return CalibrableObject.INVALID_POSITION;
        }

        bool ConfigUsesLeapMotion()
        {
            bool returnValue = false;
            int usesLeapMotion;
            // A missing key or zero means no Leap Motion.
            if (_configuration.TryGetValue("Configuration_Uses_LeapMotion", out usesLeapMotion))
                returnValue = (usesLeapMotion != 0);
            return returnValue;
        }
    }
}
