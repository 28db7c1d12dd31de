/*
 * Lets a user reposition cockpit pieces at runtime with one tracked VR controller, then write
 * their local poses to text files. DoStart gathers the calibrable objects and starts a coroutine
 * that refreshes the controller list every half second while detection is on. It also turns on the
 * base-station display. A piece button starts the Calibrate coroutine. Calibrate waits for an A/X
 * press and release, records the piece's starting pose in originPositions, then follows controller
 * deltas each frame until A/X is pressed again. StopCalibration halts every coroutine and restarts
 * only the polling one, and DoEnd stops everything and drops the lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.XR;
using Zenject;
using TellaDor.Services.VR;
using TellaDor.Services;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Calibration utility for VR. It only works at runtime.
    /// 
    /// Class to calibrate the cockpit parts.
    /// </summary>
    public partial class VRCalibrationWindow : BaseWindow
    {
        /// <summary>
        /// Separates the seven fields of each saved line: piece number, three local position values
        /// and three local Euler angles.
        /// </summary>
        public const char SEPARATOR = ';';
        /* Custom services that are available only at runtime */
        [Inject]
        private IGlobalVRService globalVrService;

        /// <summary>
        /// Read only by SaveCalibration, to name the file after the VEHICLE_TYPE exercise parameter
        /// when one is set.
        /// </summary>
        [Inject]
        private IContextService _contextService;

        private Vector2 scroll = Vector2.zero;
        /// <summary>
        /// Fixed size handed to the base window through WindowSize.
        /// </summary>
        private Vector2 size = new Vector2(250, 280);

        /// <summary>
        /// Show information about controllers
        /// </summary>
        private string controllersInfo = string.Empty;

        /// <summary>
        /// Extra instructions to the text control
        /// </summary>
        private string instructions = string.Empty;

        /// <summary>
        /// Extra instructions to the text control
        /// </summary>
        private string moreInstructions = string.Empty;

        /// <summary>
        /// Calibration properties
        /// </summary>
        private bool isDetecting = false;
        /// <summary>
        /// isCalibrating is set by StartCalibration before the coroutine starts, so further piece
        /// buttons are hidden and ignored; Calibrate clears it when A/X is pressed again. isMoving
        /// and isRotating mark that the translate or rotate anchors were captured for the current
        /// button hold.
        /// </summary>
        private bool isCalibrating = false;
        private bool isMoving = false;
        private bool isRotating = false;
        /// <summary>
        /// Controller chosen by Calibrate; once its object is destroyed it compares equal to null
        /// under Unity's equality, which ends the edit loop.
        /// </summary>
        private ControllerChecker activeController = null;


        /// <summary>
        /// Coroutines
        /// </summary>
        private Coroutine updateControllersCoroutine = null;

        /// <summary>
        /// Snapshot of the scene's ControllerCheckers, replaced every half second by
        /// UpdateControllers only while detecting; Calibrate reads it as it was at the last poll.
        /// </summary>
        private List<ControllerChecker> controllers = new List<ControllerChecker>();

        /// <summary>
        /// Filled once in DoStart and set to null in DoEnd, so pieces created after the window
        /// starts cannot be found by Calibrate.
        /// </summary>
        private List<CalibrableObject> _calibrableObjects = null;

        public VRCalibrationWindow()
        {
            // Created here too so PrintWindow can read originPositions.Count before DoStart has
            // run.
            originPositions = new List<CalibrationOrigin>();
        }

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            // Start and stop button
            GUILayout.BeginHorizontal();
            // The previous background colour is kept so each coloured button group can restore it
            // before later controls draw.
            var color = GUI.backgroundColor;
            var green = Color.green;
            var red = Color.red;
            GUI.backgroundColor = green;
            if (GUILayout.Button("Detect/Show"))
                StartDetecting();
            GUI.backgroundColor = red;
            if (GUILayout.Button("Stop/Hide"))
                StopDetecting();
            GUILayout.EndHorizontal();

            // Resets head position button
            GUI.backgroundColor = Color.blue;
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Reset Head Position"))
            {
                ResetHeadPosition();
            }
            GUILayout.EndHorizontal();

            GUI.backgroundColor = color;


            // Info about controllers checking
            GUILayout.Label(controllersInfo);

            // Instructions
            if (instructions != "")
                GUILayout.Label(instructions);
            if (moreInstructions != "")
                GUILayout.Label(moreInstructions);

            // While a piece is being edited only the stop button is shown, so no second
            // calibration, save or restore can start from the window.
            if (!isCalibrating)
            {
                GUILayout.BeginVertical();

                // Available pieces
                if (isDetecting)
                {
                    // Piece buttons appear only while detecting, because the controller list that
                    // Calibrate checks is refreshed only then.
                    if (GUILayout.Button("Calibrate Steering Wheel"))
                        StartCalibration(CalibrableObject.CalibrablePiece.Wheel);
                    if (GUILayout.Button("Calibrate Handlers"))
                        StartCalibration(CalibrableObject.CalibrablePiece.Handlers);
                    if (GUILayout.Button("Calibrate LeftThrone"))
                        StartCalibration(CalibrableObject.CalibrablePiece.LeftThrone);
                    if (GUILayout.Button("Calibrate RightThrone"))
                        StartCalibration(CalibrableObject.CalibrablePiece.RightThrone);
                    if (GUILayout.Button("Calibrate Parking Brake"))
                        StartCalibration(CalibrableObject.CalibrablePiece.ParkingBrake);
                    if (GUILayout.Button("Calibrate Seat"))
                        StartCalibration(CalibrableObject.CalibrablePiece.Seat);
                    if (GUILayout.Button("Calibrate PedalLevers"))
                        StartCalibration(CalibrableObject.CalibrablePiece.PedalLevers);
                    if (GUILayout.Button("Calibrate Vehicle Dashboard"))
                        StartCalibration(CalibrableObject.CalibrablePiece.VehicleDashboard);
                }
                GUILayout.Space(10);

                // Save calibration
                GUI.backgroundColor = green;
                if (GUILayout.Button("Save Current Calibration"))
                {
                    // A VRCalibrationSettings in the scene switches saving to its own object list
                    // and file suffix; otherwise every CalibrableObject in the scene is written.
                    VRCalibrationSettings calibrationSettings = FindObjectOfType<VRCalibrationSettings>();

                    if (ObjectUtil.IsNotNull(calibrationSettings))
                        SaveCalibrationWithSettings(calibrationSettings);
                    else
                        SaveCalibration();
                }

                // Reset
                GUI.backgroundColor = red;
                // The restore button is drawn only once at least one calibration session has
                // recorded a starting pose.
                if (originPositions.Count > 0)
                    if (GUILayout.Button("Restore Original Positions"))
                        RestoreCalibration();

                GUILayout.EndVertical();

                GUI.backgroundColor = color;
            }
            else
            {
                GUI.backgroundColor = red;
                if (GUILayout.Button("Stop Calibration"))
                    StopCalibration();
                GUI.backgroundColor = color;
            }

            GUILayout.EndScrollView();
        }

        private void ResetHeadPosition()
        {
            InputTracking.Recenter();
            XRDevice.SetTrackingSpaceType(TrackingSpaceType.Stationary);
        }

        private void StartDetecting()
        {
            isDetecting = true;
            // UpdateControllers reads the flag on its next half-second tick, so the controller
            // label can lag by up to 0.5 s.
            globalVrService.DebugBaseStations(true);
        }

        private void StopDetecting()
        {
            isDetecting = false;
            globalVrService.DebugBaseStations(false);
        }

        private void StartCalibration(CalibrableObject.CalibrablePiece piece)
        {
            // Already calibrating one!
            if (isCalibrating)
                return;

            // Set before the coroutine starts so a second click before Calibrate runs is rejected
            // by the check above.
            isCalibrating = true;
            StartCoroutine(Calibrate(piece));
        }

        private void StopCalibration()
        {
            instructions = string.Empty;
            moreInstructions = string.Empty;

            isCalibrating = false;
            isMoving = false;
            isRotating = false;

            // StopAllCoroutines also ends the UpdateControllers loop and, when called from inside
            // Calibrate, Calibrate itself, so the polling coroutine has to be started again here.
            StopAllCoroutines();
            StartCoroutine(UpdateControllers());
        }

        private IEnumerator UpdateControllers()
        {
            while (true)
            {
                if (isDetecting)
                {
                    controllers = Object.FindObjectsOfType<ControllerChecker>().ToList();
                    controllersInfo = "Detecting controllers: " + controllers.Count + " detected";
                }
                else
                {
                    controllersInfo = "NOT detecting controllers";
                    // Clears the progress text on every tick while detection is off.
                    moreInstructions = string.Empty;
                }

                // Polling every half second keeps FindObjectsOfType, a full scene search, out of
                // every frame.
                yield return new WaitForSeconds(0.5f);
            }
        }

        private IEnumerator Calibrate(CalibrableObject.CalibrablePiece piece)
        {
            activeController = null;

            // Get the right piece
            CalibrableObject calibrableObject = _calibrableObjects.Find(o => o.piece == piece);
            // Find returns the first object with that piece, so any later duplicates are never
            // edited; null means no such piece existed when DoStart ran.
            if (calibrableObject == null)
            {
                instructions = "Error: No calibrable piece with that name " + piece;
                // The error stays visible for two seconds before StopCalibration clears the text
                // and resets the flags.
                yield return new WaitForSeconds(2.0f);

                StopCalibration();
                yield break;
            }

            // One controller is needed
            if (controllers.Count != 1)
            {
                // Exactly one controller is required because nothing here tells which controller
                // the user means; a snapshot of zero or of two controllers both ends here.
                instructions = "Error: There are " + controllers.Count + " controllers connected. There must be only one.";
                yield return new WaitForSeconds(2.0f);

                StopCalibration();
                yield break;
            }

            activeController = controllers[0];

            // Sanity check
            if (activeController == null)
            {
                instructions = "Error: Cannot find the pressed controller. Try with another one.";
                yield return new WaitForSeconds(2.0f);

                StopCalibration();
                yield break;
            }

            // Wait until the control button is pressed
            instructions = "Press the A or X button to start calibrating this piece";
            // Either the app-menu or A/X button counts as the start press. Each frame adds a dot,
            // and the text is cleared once past 20 characters, so it cycles from one to 21 dots.
            while (!activeController.appmenuPressed && !activeController.AorXPressed)
            {
                if (moreInstructions.Length > 20)
                    moreInstructions = string.Empty;

                moreInstructions += ".";
                yield return null;
            }

            // Waiting for release keeps the same press from being read, on the first pass of the
            // edit loop, as the A/X press that ends the session.
            while (activeController.appmenuPressed || activeController.AorXPressed)
            {
                moreInstructions = "Release the A or X button to continue";
                yield return null;
            }

            // Init calibration
            isCalibrating = true;
            // The world pose is stored before any change; each session adds a record, so a piece
            // calibrated twice has two.
            originPositions.Add(new CalibrationOrigin(calibrableObject, calibrableObject.transform.position, calibrableObject.transform.rotation));

            instructions = "Press TRIGGER to translate the piece. Press B or Y to rotate it.";
            Vector3 translatePos = Vector3.zero, controllerTranslatePos = Vector3.zero;
            Vector3 rotationPos = Vector3.zero, controllerRotationPos = Vector3.zero;
            // Runs once per frame until A/X or app-menu is pressed again or the controller object
            // is destroyed.
            while (isCalibrating && activeController != null)
            {
                // Select the piece
                if (!isMoving && activeController.triggerPressed)
                {
                    // Anchors are captured only on the first frame of a trigger hold; after
                    // release isMoving is cleared, and the next hold re-anchors from the piece's
                    // current position, so separate holds add up.
                    controllerTranslatePos = activeController.transform.position;
                    translatePos = calibrableObject.transform.position;
                    isMoving = true;
                }

                // Select the piece
                if (!isRotating && (activeController.touchpadPressed || activeController.BorYPressed))
                {
                    // The rotation anchor is likewise taken once per hold of the touchpad or B/Y
                    // button, using Euler angles of both controller and piece.
                    controllerRotationPos = activeController.transform.rotation.eulerAngles;
                    rotationPos = calibrableObject.transform.rotation.eulerAngles;
                    isRotating = true;
                }

                // Locks
                Vector3 translateLocks = new Vector3((calibrableObject.LockTranslateX) ? 1 : 0,
                                                     (calibrableObject.LockTranslateY) ? 1 : 0,
                                                     (calibrableObject.LockTranslateZ) ? 1 : 0);
                // Each true lock flag becomes 1 on its axis, so scaling by this mask picks out the
                // locked part of the motion, which is then subtracted.
                Vector3 rotationLocks = new Vector3((calibrableObject.LockRotateX) ? 1 : 0,
                                                    (calibrableObject.LockRotateY) ? 1 : 0,
                                                    (calibrableObject.LockRotateZ) ? 1 : 0);

                if (activeController.triggerPressed)
                {
                    // Move the piece
                    var controllerCurrentPos = activeController.transform.position;
                    var displacement = controllerCurrentPos - controllerTranslatePos;
                    var displacementScaled = Vector3.Scale(displacement, translateLocks);

                    // Example: a displacement of (0.1, 0.2, -0.05) with only LockTranslateY set
                    // gives mask (0,1,0) and scaled (0,0.2,0), so the piece moves (0.1, 0, -0.05)
                    // from its anchor position.
                    calibrableObject.transform.position = translatePos + displacement - displacementScaled;
                    moreInstructions = "Displacement: " + (displacement - displacementScaled);
                }
                else
                {
                    isMoving = false;
                }

                if (activeController.touchpadPressed || activeController.BorYPressed)
                {
                    // Rotate the piece
                    var controllerCurrentRotation = activeController.transform.rotation.eulerAngles;
                    // Euler angles each lie in 0 to 360, so a controller turning from 350 to 10
                    // degrees on one axis gives -340; Quaternion.Euler makes that the same
                    // orientation as +20, though the shown text carries -340.
                    var rotation = controllerCurrentRotation - controllerRotationPos;
                    var rotationScaled = Vector3.Scale(rotation, rotationLocks);

                    calibrableObject.transform.rotation = Quaternion.Euler(rotationPos + rotation - rotationScaled);
                    moreInstructions = "Rotation: " + (rotation - rotationScaled);
                }
                else
                {
                    isRotating = false;
                }

                // Unselect the piece
                if (activeController.appmenuPressed || activeController.AorXPressed)
                    isCalibrating = false;

                // Yielding once per frame lets the controller's button flags update between
                // checks.
                yield return null;
            }

            // Normal completion ends like the error paths: text and flags are cleared, coroutines
            // stop including this one, and polling restarts.
            StopCalibration();
        }

        // Saves controls in text so that they can be reloaded in the future
        private void SaveCalibration()
        {
            // Get all objects of this type
            CalibrableObject[] calibrableObjects = FindObjectsOfType<CalibrableObject>();

            // The information about calibration is saved in a text file

            string fileName = "calibration.vrc";

            // With a VEHICLE_TYPE parameter each vehicle type gets its own file; otherwise the
            // shared calibration.vrc is used.
            if (_contextService.ModifiedExerciseParameteres.TryGetValue("VEHICLE_TYPE", out string vehicle_type))
            {
                fileName = vehicle_type + "_calibration.vrc";
            }

            // Append is false, so the file is overwritten; the path is a Temp folder beside the
            // application data folder, and StreamWriter throws if that folder does not exist.
            using (StreamWriter file = new StreamWriter(Application.dataPath + "/../Temp/" + fileName, false))
            {
                // Save all data
                foreach (CalibrableObject calibrableObject in calibrableObjects)
                {
                    // Save every object in a line
                    string line = ((int)calibrableObject.piece).ToString() + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.x + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.y + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.z + VRCalibrationWindow.SEPARATOR
                                  + calibrableObject.transform.localRotation.eulerAngles.x + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localRotation.eulerAngles.y + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localRotation.eulerAngles.z;
                    // Each line holds the piece enum as an integer, then local position x, y, z
                    // and local Euler x, y, z. Local values are relative to each piece's parent,
                    // unlike the world poses kept for restore. Numbers use the current culture's
                    // formatting.
                    file.WriteLine(line);
                }
            }
        }

        private void SaveCalibrationWithSettings(VRCalibrationSettings settings)
        {
            CalibrableObject[] calibrableObjects = settings.calibrableObjects;
            // The settings object supplies both the list of pieces and the suffix placed before
            // the .vrc extension.
            var fileName = "calibration" + settings.nameAdditionToFile + ".vrc";
            using (StreamWriter file = new StreamWriter(Application.dataPath + "/../Temp/" + fileName, false))
            {
                // Save all data
                foreach (CalibrableObject calibrableObject in calibrableObjects)
                {
                    // Save every object in a line
                    string line = ((int)calibrableObject.piece).ToString() + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.x + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.y + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.z + VRCalibrationWindow.SEPARATOR
                                  + calibrableObject.transform.localRotation.eulerAngles.x + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localRotation.eulerAngles.y + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localRotation.eulerAngles.z;
                    file.WriteLine(line);
                }
            }

            // The same lines are written again to the plain calibration.vrc, so that file also
            // holds the latest save made through the settings.
            using (StreamWriter file = new StreamWriter(Application.dataPath + "/../Temp/" + "calibration.vrc", false))
            {
                // Save all data
                foreach (CalibrableObject calibrableObject in calibrableObjects)
                {
                    // Save every object in a line
                    string line = ((int)calibrableObject.piece).ToString() + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.x + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.y + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localPosition.z + VRCalibrationWindow.SEPARATOR
                                  + calibrableObject.transform.localRotation.eulerAngles.x + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localRotation.eulerAngles.y + VRCalibrationWindow.SEPARATOR + calibrableObject.transform.localRotation.eulerAngles.z;
                    file.WriteLine(line);
                }

            }
        }

        private void RestoreCalibration()
        {
            if (originPositions != null && originPositions.Count > 0)
            {
                // Walking records from newest to oldest means that when a piece has several
                // records, the oldest is applied last and wins. That record holds the pose from
                // before its first session.
                for (int i = originPositions.Count - 1; i >= 0; i--)
                {
                    originPositions[i].calibrableObject.transform.position = originPositions[i].originalPos;
                    originPositions[i].calibrableObject.transform.rotation = originPositions[i].originalRot;
                }

                // Cleared so the restore button disappears until a new session records a pose.
                originPositions.Clear();
            }
        }

        protected override void DoStart()
        {
            // The coroutine runs up to its first yield right away, while isDetecting is still
            // false, so the label reads NOT detecting for the first half second.
            updateControllersCoroutine = StartCoroutine(UpdateControllers());
            originPositions = new List<CalibrationOrigin>();
            // This snapshot is the only list Calibrate searches for pieces.
            _calibrableObjects = new List<CalibrableObject>(Object.FindObjectsOfType<CalibrableObject>());
            StartDetecting();
        }

        protected override void DoEnd()
        {
            // Stops the polling loop and any active calibration before the state is reset.
            StopAllCoroutines();
            StopDetecting();

            instructions = string.Empty;
            moreInstructions = string.Empty;

            isCalibrating = false;
            isMoving = false;
            isRotating = false;

            updateControllersCoroutine = null;

            instructions = string.Empty;
            moreInstructions = string.Empty;
            controllersInfo = string.Empty;

            // Dropping the records means poses changed in this run can no longer be restored after
            // DoEnd; DoStart creates a fresh list.
            originPositions.Clear();
            originPositions = null;

            _calibrableObjects.Clear();
            _calibrableObjects = null;
        }
    }
}
