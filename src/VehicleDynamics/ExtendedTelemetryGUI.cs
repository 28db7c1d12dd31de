/*
 * Draws a scrollable on-screen text panel of live vehicle telemetry with Unity's immediate-mode
 * GUI. Start finds the vehicle among the children and caches each interior component the panel
 * reports on. It also ties the built-in VPTelemetry panel to the same visibility and turns off
 * that panel's hotkey. While showData is set, each OnGUI call clears and rebuilds the shared text
 * field through GetInfo, whose fixed sequence of getters appends one section each. UpdateRect then
 * sizes the box from the line count before the text is laid out. A section is skipped when its
 * toggle is off or its component is absent.
 */
using System;
using System.Linq;

using UnityEngine;
using VehicleDynamics.Components;
using VehicleDynamics.Sensor;

namespace VehicleDynamics
{
    public class ExtendedTelemetryGUI : MonoBehaviour
    {
        private IVehicle vehicle;
        private Trailer trailer;
        private ISensorController sensorController;
        private IFuelTank fuelTank;
        private IEngine engine;
        private IGearPreselector preselectorQuery;
        private ISpeedControlDevice speedControlQuery;
        private IAids aidsQuery;
        private ICargo cargoQuery;
        private IDragForce windForce;
        private IVehicleInput inputQuery;
        private IFifthWheel fifthWheelQuery;
        private IWheels wheels;
        private IIgnitionController ignitionController;
        private IManeuver maneuverController;
        private IMotorcycleLean leanController;
        private ISnowPlow snowPlow;
        private IBulldozer bulldozer;
        private IDoorCollection doorCollection;
        private IInclinometer inclinometer;
        private IVehicleRigidbody vehicleRigidbody;
        private ISteer steer;
        private ILifter lifter;
        
        /// <summary>
        /// Per-section toggles are read on every rebuild. The engine, doors, rigidbody, bulldozer,
        /// snow plow, steer and lifter sections have no toggle and show whenever their component
        /// exists.
        /// </summary>
        public bool showData = false;
        public bool showWheels = false;
        public bool showVehicle = false;
        public bool showSensors = false;
        public bool showFuel = false;
        public bool showAids = false;
        public bool showSpeedControl = false;
        public bool showCargo = false;
        public bool showInclinometer = false;

        /// <summary>
        /// Unlike the toggles above, these four default to on.
        /// </summary>
        public bool showWind = true, showIgnition = true, showManeuver = true, showLean = true;

        public GUIStyle style = new GUIStyle();
        /// <summary>
        /// maxHeight caps the panel height, and yPos is reapplied as the panel's top edge on every
        /// rebuild.
        /// </summary>
        public float maxHeight = 300f;
        public float yPos = 300f;

        /// <summary>
        /// text holds the whole panel contents and is rebuilt from empty on each rebuild; info is
        /// scratch space for one formatted line or block before it is appended.
        /// </summary>
        private string text = "";
        private int numLines = 0;
        private Rect boxRect;
        private Vector2 scroll = Vector2.zero;
        private string info = "";

        private VehiclePhysics.VPTelemetry basicTelemetry;

        void Start()
        {
            // numLines is still 0 here, so the first box is 24 + 8 + 40 = 72 pixels high;
            // UpdateRect replaces that height once text exists.
            var heightNeeded = numLines * style.lineHeight + 24 + 8;
            boxRect = new Rect(8, yPos, 740, heightNeeded + 40);

            // The true argument makes the search include inactive children.
            basicTelemetry = this.GetComponentInChildren<VehiclePhysics.VPTelemetry>(true);

            // Order matters: GetComponents queries the vehicle that GetVehicles stores.
            GetVehicles();
            GetComponents();

            ShowData(showData);
            // The built-in panel's own hotkey is disabled so that ShowData alone switches it on
            // and off.
            if (basicTelemetry != null)
                basicTelemetry.enableHotKey = false;
        }

        /// <summary>
        /// Keeps this panel and the basic VPTelemetry panel shown or hidden together.
        /// </summary>
        public void ShowData(bool show)
        {
            showData = show;
            if (basicTelemetry != null)
                basicTelemetry.showTelemetry = show;
        }

        private void GetVehicles()
        {
            vehicle = this.GetComponentInChildren<IVehicle>();
            // trailer is null unless the vehicle is a Trailer, and that null hides the trailer
            // section.
            trailer = vehicle as Trailer;
        }

        private void GetComponents()
        {
            // Any of these queries may yield null when the vehicle lacks that part, and most
            // sections use that null to decide whether to appear.
            sensorController = vehicle.GetInteriorComponent<ISensorController>();
            windForce = vehicle.GetInteriorComponent<IDragForce>();
            cargoQuery = vehicle.GetInteriorComponent<ICargo>();
            aidsQuery = vehicle.GetInteriorComponent<IAids>();
            inputQuery = vehicle.GetInteriorComponent<IVehicleInput>();
            wheels = vehicle.Wheels;
            fuelTank = vehicle.GetInteriorComponent<IFuelTank>();
            ignitionController = vehicle.GetInteriorComponent<IIgnitionController>();
            maneuverController = vehicle.GetInteriorComponent<IManeuver>();
            leanController = vehicle.GetInteriorComponent<IMotorcycleLean>();
            fifthWheelQuery = vehicle.GetInteriorComponent<IFifthWheel>();
            preselectorQuery = vehicle.GetInteriorComponent<IGearPreselector>();
            speedControlQuery = vehicle.GetInteriorComponent<ISpeedControlDevice>();
            snowPlow = vehicle.GetInteriorComponent<ISnowPlow>();
            doorCollection = vehicle.GetInteriorComponent<IDoorCollection>();
            inclinometer = vehicle.GetInteriorComponent<IInclinometer>();
            engine = vehicle.GetInteriorComponent<IEngine>();
            bulldozer = vehicle.GetInteriorComponent<IBulldozer>();
            vehicleRigidbody = vehicle.GetInteriorComponent<IVehicleRigidbody>();
            steer = vehicle.GetInteriorComponent<ISteer>();
            lifter = vehicle.GetInteriorComponent<ILifter>();
        }

        /// <summary>
        /// The call order here is the order of the sections on screen. Clearing text first makes
        /// each rebuild start empty rather than growing without end.
        /// </summary>
        private void GetInfo()
        {
            text = string.Empty;

            GetWheelsInfo();
            GetVehicleInfo();

            GetDoorsInfo();
            GetEngineInfo();

            GetIgnitionInfo();
            GetLeanInfo();

            GetFuelInfo();
            GetSpeedControlInfo();
            GetAidsInfo();

            GetCargoInfo();
            GetWindInfo();

            GetBulldozerInfo();
            GetSnowPlowInfo();
            GetManeuverInfo();
            
            GetSensorsInfo();
            GetInclinometerInfo();

            GetRigidbodyInfo();

            GetSteerInfo();
            GetLifterInfo();
        }

        #region Getters
        private void GetWheelsInfo()
        {
            if (!showWheels) return;

            text += "-- Wheels data --\n";
            // Two passes over the wheel states: first one table row per wheel, then one velocity
            // line per wheel.
            text += GetWheelTitle();

            foreach (var wheelState in wheels.WheelStates())
            {
                text += GetWheelStateInfo(wheelState);
            }

            text += "\n";

            foreach (var wheelState in wheels.WheelStates())
            {
                // Linear velocity gets three decimals while angular velocity uses its default
                // formatting.
                text += string.Format("{0} Angular Velocity: {1}, Linear Velocity: {2:F3}\n", wheelState.wheelColName,
                    wheelState.angularVelocity, wheelState.wheelVelocity);
            }

            text += "\n";
        }

        private string GetWheelTitle()
        {
            // Each column is left-aligned and padded to 16 characters; longer text is not cut, so
            // it pushes the later columns to the right.
            return string.Format("{0,-16}{1,-16}{2,-16}{3,-16}{4,-16}\n", "Name",
                "Ground Material", "Grip", "Drag", "Ground Rumble");
        }

        private string GetWheelStateInfo(IWheelState wheelState)
        {
            //Name
            var colName = wheelState.wheelColName;

            //Ground material
            var materialData = wheelState.groundMaterial;

            // A missing material gives "?", grip 1.00, drag 0.00 and rumble 0 for that row. A
            // non-null customData is cast directly to ExtendedGroundMaterial to read its rough
            // value, so any other type there would make the cast throw.
            var materialName = materialData != null && materialData.physicMaterial != null ? materialData.physicMaterial.name : "?";

            //Grip
            var grip = materialData != null ? materialData.grip : 1.00f;

            //Drag
            var drag = materialData != null ? materialData.drag : 0.0f;

            //Ground rumble
            var groundRumble = materialData != null && materialData.customData != null
                ? ((ExtendedGroundMaterial)materialData.customData).rough
                : 0f;

            // F2 prints grip and drag with two decimals, so a grip of 0.9 shows as 0.90.
            return string.Format("{0,-16}{1,-16}{2,-16:F2}{3,-16:F2}{4,-16}\n", colName,
                materialName, grip, drag, groundRumble);
        }

        private void GetVehicleInfo()
        {
            if (!showVehicle) return;

            text += "-- Vehicle Info --\n";

            // Labels longer than their 10-character field, such as "Sleep Criteria: ", print in
            // full with no padding.
            info = String.Format("| {0,-10}{1,-5} | {2,-10}{3,-5:f2} |\n",
                "Sleep Criteria: ", vehicle.Wheels.GetSleepCriteria(),
                "Wheel Sleep Velocity: ", vehicle.Wheels.GetWheelSleepVelocity());
            text += info;

            text += "\n";

            // The truck and trailer sections are nested here, so they appear right under the
            // vehicle section and only while showVehicle is set, a condition each also tests
            // itself.
            GetTruckInfo();
            GetTrailerInfo();
        }

        private void GetEngineInfo()
        {
            if (engine == null) return;

            text += "-- Engine Info --\n";

            info = String.Format("| {0, -10}{1, -5}\n",
                "Is Working:", engine.IsWorking());
            text += info;

            text += "\n";
        }

        private void GetRigidbodyInfo()
        {
            if (vehicleRigidbody == null) return;

            text += "-- Rigidbody --\n";

            info = String.Format("| {0, -10}{1, -5:F2} |{2, -10}{3, -5} | {4, -10}{5, -5}\n",
                "Mass:", vehicleRigidbody.Mass,
                "Inertia Tensor:", vehicleRigidbody.IntertiaTensor,
                "Inertia Tensor Rotation:", vehicleRigidbody.InertiaTensorRotation);
            text += info;

            text += "\n";
        }

        private void GetIgnitionInfo()
        {
            if (!showIgnition || ignitionController == null) return;

            text += "-- Ignition Info --\n";

            info = String.Format("| {0,-10}{1,-5} | {2,-10}{3,-5} | {4,-10}{5,-5}\n",
                "Key:", ignitionController.KeyStatus,
                "Status:", ignitionController.Status,
                "Blocked:", ignitionController.IsBlocked);
            text += info;

            text += "\n";
        }

        private void GetDoorsInfo()
        {
            if (doorCollection == null) return;

            text += "-- Doors Info --\n";

            // The doors line ends without a trailing blank line, so the engine header follows it
            // directly.
            info = String.Format("| {0,-10}{1,-5}\n",
                "Doors Open:",
                DoorsInfo(doorCollection));
            text += info;
        }

        private void GetTruckInfo()
        {
            // Needs both the fifth wheel and the gear preselector; a vehicle with only one of them
            // shows no truck section.
            if (!showVehicle || fifthWheelQuery == null || preselectorQuery == null) return;

            text += "-- Truck Info --\n";

            info = String.Format("| {0,-10}{1,-5}\n", "Fifh Wheel Coupled:", fifthWheelQuery.IsCoupled);
            text += info;

            info = String.Format("{0,-16}{1,-16}{2,-16}{3,-16}\n", "Has Preselected Gear:",
                preselectorQuery.HasPreselectedGear, "Preselected:", preselectorQuery.PreselectedGear);
            text += info;

            text += "\n";
        }

        private void GetTrailerInfo()
        {
            if (!showVehicle || trailer == null) return;

            text += "-- Trailer --\n";

            info = String.Format("| {0,-10}{1,-5}\n", "Trailer Brake:", inputQuery.IsTrailerBrake());
            text += info;

            text += "\n";
        }

        private void GetLeanInfo()
        {
            if (!showLean || leanController == null) return;

            text += "-- Lean --\n";

            info = String.Format("| {0,-10}{1,-5:f2} |\n", "Input:", leanController.LeanInput);
            text += info;

            text += "\n";
        }

        private void GetFuelInfo()
        {
            if (!showFuel || fuelTank == null) return;

            text += "-- Fuel --\n";

            // p2 multiplies by 100 and adds a percent sign, so a FillRate of 0.5 prints as 50.00
            // %, with spacing set by the current culture.
            info = String.Format("| {0,-10}{1,-5:f2} | {2,-10}{3,-5:f2} | {4,-10}{5,-5:p2} | {6,-10}{7,-5:f2}\n",
                "Capacity (L):", fuelTank.Capacity,
                "Quantity (L):", fuelTank.Quantity,
                "Fill Level (%):", fuelTank.FillRate,
                "Range (km):", fuelTank.Range);
            text += info;

            // DeltaConsumption is multiplied by 1000 for the column labelled ml, so 0.002 prints
            // as 2.00.
            info = String.Format("| {0,-10}{1,-5:f2} | {2,-10}{3,-5:f2} | {4,-10}{5,-5:f2} | {6,-10}{7,-5:f2}\n",
                "Fuel Rate (g/s):", fuelTank.FuelRate,
                "Consumption (ml):", 1000 * fuelTank.DeltaConsumption,
                "Consumption (l/100 km):", fuelTank.Consumption,
                "Mean consumption (l/100 km):", fuelTank.MeanConsumption);
            text += info;

            info = String.Format("| {0,-10}{1,-5:f2} |\n",
                "Accumulated Consumption (l):", fuelTank.AccumulatedConsumption);
            text += info;

            info = String.Format("| {0,-10}{1,-5:f2} | {2,-10}{3,-5:f2} | {4,-15}{5,-5:f2}\n",
                "Instantaneous Emissions (g/km): ", fuelTank.EmissionsInGramsPerKm,
                "Mean Emissions (g/km):", fuelTank.MeanEmissionsInGramsPerKm,
                "Accumulated Emissions (Kg):", fuelTank.AccumulateEmissionsCo2InKg);
            text += info;

            text += "\n";
        }

        private void GetSpeedControlInfo()
        {
            if (!showSpeedControl || speedControlQuery == null) return;

            text += "-- Speed Control --\n";

            info = String.Format("| {0,-10} {1,-5} | {2,-10} {3,-5}\n",
                "Cruise Control Enabled:", speedControlQuery.IsCruiseControlEnabled,
                "Speed Limiter Enabled:", speedControlQuery.IsSpeedLimiterEnabled);
            text += info;

            info = String.Format("| {0,-10} {1,-5} | {2,-10} {3,-5}\n",
                "Mode:", speedControlQuery.CurrentMode,
                "Status:", speedControlQuery.CurrentStatus);
            text += info;

            info = String.Format("| {0,-10} {1,-5} | {2,-10} {3,-5}\n",
                "Is Preselected:", speedControlQuery.IsPreselected,
                "Is Activated:", speedControlQuery.IsActive);
            text += info;

            // Target speed and cruise speed get two decimals, while the speed limit prints with
            // its default formatting.
            info = String.Format("| {0,-10} {1,-5:f2} | {2,-10} {3,-5} | {4,-10}{5,-5:f2}|\n",
                "Target Speed (Km/h): ", speedControlQuery.TargetSpeedInKmH,
                "Speed Limit (m/s): ", speedControlQuery.SpeedLimit,
                "Cruise Speed (m/s): ", speedControlQuery.CruiseSpeed);
            text += info;

            info = String.Format("| {0,-10} {1,-5} |\n",
                "Is Triying to Move Faster Than SpeedLimit:",
                speedControlQuery.IsTriyingMoveFasterThanSpeedLimit);
            text += info;

            text += "\n";
        }

        private void GetAidsInfo()
        {
            if (!showAids || aidsQuery == null) return;

            text += "-- Aids --\n";

            info = String.Format("|{0,-10} {1,-5}\n",
                "Differential Lock:", aidsQuery.IsDifferentialLockActive);
            text += info;

            // Each assist row shows three separate flags for ABS, ESP and ASR: enabled, active and
            // engaged.
            info = String.Format("|{0,-10} : {1,-10} {2,-5} | {3,-10} {4,-5} | {5,-10} {6,-5}\n",
                "ABS", "Enabled", aidsQuery.IsAbsEnabled, "Active", aidsQuery.IsAbsActive, "Engaged:", aidsQuery.IsAbsEngaged);
            text += info;

            info = String.Format("|{0,-10} : {1,-10} {2,-5} | {3,-10} {4,-5} | {5,-10} {6,-5}\n",
                "ESP", "Enabled", aidsQuery.IsEspEnabled, "Active", aidsQuery.IsEspActive, "Engaged:", aidsQuery.IsEspEngaged);
            text += info;

            info = String.Format("|{0,-10} : {1,-10} {2,-5} | {3,-10} {4,-5} | {5,-10} {6,-5}\n",
                "ASR", "Enabled", aidsQuery.IsAsrEnabled, "Active", aidsQuery.IsAsrActive, "Engaged:", aidsQuery.IsAsrEngaged);
            text += info;

            text += "\n";
        }

        private void GetSensorsInfo()
        {
            if (!showSensors || sensorController == null) return;

            text += "-- Sensors --\n";

            // Sensor rows share a 25/16/22-character layout of label, sub-label and value, with
            // further value pairs appended to the right.
            info = String.Format("{0,-25}{1,-16}{2,-22:F2}{3,-5}{4,-22}\n", "Time:", "Seconds:",
                sensorController.TimeInSeconds, "HH:MM:", sensorController.TimeInHhMm);
            text += info;

            // Vectors go through FormatVector3 so that all three components share one fixed-width
            // layout.
            info = string.Format("{0,-25}{1,-16}{2,-22}{3,-5}{4,-22}{5,-8}{6,-22}\n", "Acceleration:", "Normalized:",
                FormatVector3(sensorController.LocalAccelerationNormalized), "Raw:",
                FormatVector3(sensorController.LocalAcceleration), "ForPlatform:",
                FormatVector3(sensorController.LocalAccelerationForPlatform));
            text += info;

            // The slope uses P2, so 0.05 prints as 5.00 %.
            info = String.Format("{0,-25}{1,-16}{2,-22}{3,-5}{4,-22}{5,-8}{6,-22:P2}\n", "Rotation:", "Normalized:",
                FormatVector3(sensorController.RotationNormalized), "Raw:", FormatVector3(sensorController.RotationRaw), 
                "Slope:", sensorController.SlopePercentage);
            text += info;

            info = string.Format("{0,-25}{1,-16}{2,-22:F2}{3,-5}{4,-22:F2}\n", "Engine Vibration: ",
                "Normalized: ", sensorController.EngineVibrationNormalized,
                "Raw: ", sensorController.EngineVibrationRaw);
            text += info;

            info = String.Format("{0,-25}{1,-10}{2,-10:F2}{3,-10}{4,-10:F2}{5,-10}{6,-10:F2}\n",
                "Other Engine Vibrations", "Starting: ", sensorController.EngineStartingVibrationNormalized,
                "Stalling: ", sensorController.EngineStallingVibrationNormalized,
                "Stopping: ", sensorController.EngineStoppingVibrationNormalized);
            text += info;

            info = String.Format("{0,-25}{1,-16}{2,-22:F2}\n", "Ground Vibration: ",
                "Normalized: ", sensorController.GroundVibrationNormalized);
            text += info;

            info = string.Format("{0,-25}{1,-16}{2,-22:F2}\n", "ABS: ",
                "Normalized: ", sensorController.AbsVibrationNormalized);
            text += info;

            info = string.Format("{0,-25}{1,-16}{2,-22:F2}{3,-5}{4,-22:F2}\n",
                "SelfAlignment Torque: ", "Normalized: ", sensorController.SelfAlignmentTorqueNormalized,
                "Raw: ", sensorController.SelfAligmentTorqueRaw);
            text += info;

            info = string.Format("{0,-25}{1,-16}{2,-22:F2}{3,-5}{4,-22}\n", "Suspension: ",
                "Stability: ", sensorController.SuspensionStability,"Is Stable: ", sensorController.IsSuspensionStable);
            text += info;

            info = string.Format("{0,-25}{1,-16}{2,-22:F2}{3,-5}{4,-22:F2}\n", "Temperature: ",
                "Engine: ", sensorController.EngineTemperature, "Oil: ", sensorController.OilTemperature);
            text += info;

            info = string.Format("{0,-25}{1,-16}{2,-22:F2}{3,-5}{4,-22:F2}\n", "Speed: ",
                "Instantaneous: ", sensorController.SpeedInKmPerHour,
                "Mean: ", sensorController.MeanSpeedInKmPerHour);
            text += info;

            info = String.Format("{0,-25}{1,-16}{2,-22}\n", "Velocity:",
                "Raw Local:", FormatVector3(sensorController.LocalVelocityRawInMeterPerSeconds));
            text += info;

            // Three decimals on a distance in kilometres show it to the nearest metre.
            info = String.Format("{0,-25}{1,-16}{2,-22:F3}{3,-5}{4,-22:F2}\n", "Odometer: ",
                "Distance: ", sensorController.DistanceTraveledInKilometers,
                "Recorder: ", sensorController.DistanceRecorder);
            text += info;

            text += "\n";
        }

        private void GetCargoInfo()
        {
            if (!showCargo || cargoQuery == null) return;

            text += "-- Cargo --\n";

            // Tare and payload are rounded to whole numbers by ToString("f0") before padding,
            // while load and whole weight print unrounded.
            info = String.Format("| {0,-10}{1,-5} |", "Tare:", cargoQuery.Tare.ToString("f0"));
            info += string.Format("| {0,-10}{1,-5} |", "Payload:", cargoQuery.Payload.ToString("f0"));
            info += string.Format("| {0,-10}{1,-5} |", "Load:", cargoQuery.LoadWeight);
            info += string.Format("| {0,-10}{1,-5}| ", "Whole:", cargoQuery.WholeWeight);
            info += "\n";

            info += string.Format("| {0,-10}{1,-5}|\n", "Type:", cargoQuery.Type);

            info += String.Format("| {0,-10}{1,-5} |", "Is Empty:", cargoQuery.IsEmpty());
            info += String.Format("| {0,-10}{1,-5} |", "Is Full:", cargoQuery.IsFull());
            // FillLevel is printed as a percentage, so 0.75 shows as 75.00 %.
            info += String.Format("| {0,-10}{1,-5:p2}\n", "Fill Level:", cargoQuery.FillLevel());

            info += string.Format("| {0,-10} {1,-10}{2,-5} | {3,-10}{4,-5} | {5,-14}{6,-5}\n", "Load Position:",
                "Lateral", cargoQuery.LateralPosition,
                "Vertical", cargoQuery.VerticalPosition,
                "Longitudinal", cargoQuery.LongitudinalPosition);

            info += string.Format("| {0,-10} {1,-10}|\n", "Viscosity: ", cargoQuery.Viscosity);
            text += info;

            text += "\n";
        }

        private void GetWindInfo()
        {
            if (!showWind || windForce == null) return;

            text += "-- Wind --\n";

            // Main, gust and total velocity sit on one row; only the gust modifier gets two
            // decimals.
            info = String.Format("| {0,-25} {1,-10}{2,-5} | {3,-10}{4,-5:F2} | {5,-10}{6,-5}\n",
                "Velocity", "Main:", windForce.DragMainVelocity, "Gust:", windForce.DragGustModifier,
                "Total:", windForce.DragFinalVelocity);
            info += String.Format("| {0,-10}{1,-5:F2} " +
                                  "|{2,-10}{3,-5} | {4,-10}{5,-5}\n",
                "Correction Factor:", windForce.CorrectionFactor, "Oclussion:", windForce.HasOcclusion,
                "Drag:", windForce.DragCoefficient);
            info += String.Format("| {0,-10}{1,-5:F2} | {2,-10}{3,-5} | {4,-10}{5,-5:F2}\n",
                "Area:", windForce.Area, "Force:", windForce.Force, "Magnitude:", windForce.ForceMagnitude);
            info += String.Format("| {0,-10}{1,-5} | {2,-10}{3,-5}\n",
                "Local Force:", windForce.LocalForce, "Angle of Attack:", windForce.AngleOfAttack.ToNegativeAngle());
            text += info;

            text += "\n";
        }

        private void GetBulldozerInfo()
        {
            if (bulldozer == null) return;

            text += "-- Bulldozer -- \n";

            info = String.Format("|{0,-10}{1, -5:f2} | {2,-10}{3, -5:f2} | {4,-10}{5, -5:f2}\n",
                "Idle Control:", bulldozer.IdleControlInput, "Decelerator Control:", bulldozer.DeceleratorControlInput,
                "Is Conta-rotating:", bulldozer.IsContraRotating);
            text += info;

            text += "\n";
        }

        private void GetSnowPlowInfo()
        {
            if (snowPlow == null) return;

            text += "-- Snow Plow --\n";

            info = String.Format("| {0,-10}{1,-5:F2}\n",
                "Force:", snowPlow.Force);
            // Both blades use the same row layout from SnowBladeInfo, one row each after the force
            // line.
            info += SnowBladeInfo("Left Blade: ", snowPlow.LeftBlade);
            info += SnowBladeInfo("Right Blade: ", snowPlow.RightBlade);
            text += info;

            text += "\n";
        }

        private string SnowBladeInfo(string title, IBlade blade)
        {
            // Affected height, turn percentage and throwing distance are each printed with two
            // decimals after a 25-character title field.
            return String.Format("| {0,-25} {1,-10}{2,-5:F2} | {3,-10}{4,-5:F2} | {5,-10}{6,-5:F2}\n",
                title, "Affected Height: ", blade.AffectedHeight, "Turn Percentage: ", blade.TurnPercentage,
                "Throwing Distance:", blade.ThrowingDistance);
        }

        private void GetManeuverInfo()
        {
            if (!showManeuver || maneuverController == null) return;

            text += "-- Maneuver --\n";

            info = String.Format("| {0,-10}{1,-5:F2} |{2,-10}{3,-5:F2} | {4,-10}{5,-5}\n",
                "Input:", maneuverController.Input,
                "Raw Force:", maneuverController.RawForce, "Result:", maneuverController.ResultForce);
            text += info;

            text += "\n";
        }

        private void GetInclinometerInfo()
        {
            if (!showInclinometer || inclinometer == null) return;

            // The inclinometer section prints under the literal header "-- Pickup 4x4 --".
            text += "-- Pickup 4x4 --\n";
            info = String.Format("{0,-10}{1,-5:F2} |{2,-10}{3,-5:F2}\n",
                "Rolling: ", inclinometer.Rolling, "Pitching: ", inclinometer.Pitching);
            text += info;

            text += "\n";
        }
        #endregion

        /// <summary>
        /// Unity may call OnGUI several times per frame, for layout and repaint events, and the
        /// text is rebuilt on each call. While showData is off, nothing is built or drawn.
        /// </summary>
        void OnGUI()
        {
            if (showData)
            {
                GetInfo();
                // UpdateRect must follow GetInfo because it counts the newlines of the text just
                // built.
                UpdateRect();

                GUILayout.BeginArea(boxRect, "Vehicle Dynamics", GUI.skin.GetStyle("Box"));
                // Leaves a 20-pixel gap below the area title before the scroll view starts.
                GUILayout.Space(20);

                // The returned scroll position is stored so it persists across OnGUI calls;
                // content taller than the capped box scrolls instead of being cut.
                scroll = GUILayout.BeginScrollView(scroll);
                GUILayout.Label(text, style);
                GUILayout.EndScrollView();

                GUILayout.EndArea();
            }
        }

        private void UpdateRect()
        {
            // The line count is the number of newlines plus one. Example: 10 newlines with
            // lineHeight 15 give 11 * 15 + 24 + 8 = 197, plus 40 is 237, which stays because it is
            // below a maxHeight of 300.
            numLines = text.Count(c => c == '\n') + 1;
            var heightNeeded = numLines * style.lineHeight + 24 + 8;
            boxRect.height = Mathf.Min(heightNeeded + 40, maxHeight);
            boxRect.y = yPos;
        }

        private string FormatVector3(Vector3 vector3)
        {
            // Each component gets two decimals right-aligned in five characters, so (1.5, -0.25,
            // 0) becomes ( 1.50, -0.25,  0.00).
            return String.Format("({0,5:f2}, {1,5:f2}, {2,5:f2})", vector3.x, vector3.y, vector3.z);
        }

        private string DoorsInfo(IDoorCollection doorsQuery)
        {
            // Joins each door's ToString with a trailing space; a collection with no doors gives
            // an empty string.
            string info = string.Empty;
            foreach (var door in doorsQuery.DoorsState)
            {
                info += door.ToString() + " ";
            }

            return info;
        } 

        private void GetSteerInfo()
        {
            // Steer and lifter supply their own text through ToString, framed by newlines, and
            // have no toggle.
            if (steer == null) return;

            text += "\n";
            text += steer.ToString();
            text += "\n";
        }

        private void GetLifterInfo()
        {
            if (lifter == null) return;

            text += "\n";
            text += lifter.ToString();
            text += "\n";
        }
    }
}
