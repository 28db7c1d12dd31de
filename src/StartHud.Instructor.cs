/*
 * Builds the instructor panel's categories: each category is a child of the panel carrying a
 * descriptor, and each button is a toggle whose field on that descriptor is filled from Option's
 * return value. AddEventPanels is the one entry point. It calls Category for each group, then
 * Option or CameraButton for each button, while Child supplies the named objects and Label the
 * text.
 */
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.UI;
using Action = TellaDor.Input.Actions.Action;
using BreakdownId = VehicleDynamics.Breakdown.Id;

/// <summary>
/// The instructor panel's camera panel and event panels: environment, failures, collisions and
/// traffic events. Each button is a toggle in a row of its own, named as `click` names it; an
/// event button carries the action id it sends to the trainee's station (HDES_PI_Value).
/// </summary>
public static partial class StartHud
{
    private static void AddEventPanels(GameObject panel)
    {
        // Each camera option gets an HCOM_PI_CameraButton component besides its toggle.
        var cameras = Category<HDES_PI_GeneralCamera>(panel, "Cameras");
        cameras.NextStudentCameraPISelectable = CameraButton(cameras, "StudentCameraPI");
        cameras.NextStudentCameraPOSelectable = CameraButton(cameras, "StudentCameraPO");
        cameras.NextInstructorCameraPISelectable = CameraButton(cameras, "InstructorCameraPI");
        cameras.NextInstructorCameraPOSelectable = CameraButton(cameras, "InstructorCameraPO");
        cameras.FreeCameraPISelectable = CameraButton(cameras, "FreeCameraPI");
        cameras.FreeCameraPOSelectable = CameraButton(cameras, "FreeCameraPO");
        cameras.DrivingCameraPISelectable = CameraButton(cameras, "DrivingCameraPI");
        cameras.DrivingCameraPOSelectable = CameraButton(cameras, "DrivingCameraPO");
        cameras.CloneCameraSelectable = CameraButton(cameras, "CloneCamera");
        // The minimap option is a plain toggle, with neither a camera component nor an action id.
        cameras.MinimapSelectable = Option(cameras.gameObject, "Minimap");

        var environment = Category<HDES_PI_Environment>(panel, "Environment");
        // The time-of-day buttons are bare toggles, while the weather buttons below are each
        // wrapped in a WeatherSelectable.
        environment.DawnButton = Option(environment.gameObject, "Dawn", (int)Action.DAWN);
        environment.DayButton = Option(environment.gameObject, "Day", (int)Action.DAY);
        environment.SunsetButton = Option(environment.gameObject, "Dusk", (int)Action.DUSK);
        environment.NightButton = Option(environment.gameObject, "Night", (int)Action.NIGHT);
        // SunsetButton is the toggle named Dusk, and FrozenButton the one named Icy.
        environment.SunnyButton = new HDES_PI_Environment.WeatherSelectable { component = Option(environment.gameObject, "Sunny", (int)Action.SUNNY) };
        environment.CloudyButton = new HDES_PI_Environment.WeatherSelectable { component = Option(environment.gameObject, "Cloudy", (int)Action.CLOUDY) };
        environment.RainyButton = new HDES_PI_Environment.WeatherSelectable { component = Option(environment.gameObject, "Rainy", (int)Action.RAINY) };
        environment.FrozenButton = new HDES_PI_Environment.WeatherSelectable { component = Option(environment.gameObject, "Icy", (int)Action.ICY) };
        environment.HailButton = new HDES_PI_Environment.WeatherSelectable { component = Option(environment.gameObject, "Hail", (int)Action.HAIL) };
        environment.SnowButton = new HDES_PI_Environment.WeatherSelectable { component = Option(environment.gameObject, "Snow", (int)Action.SNOW) };
        // The intensity group: its options' rows sit in it, so it is the third parent of each.
        var intensity = Child(Child(environment.gameObject, "Intensity"), "Options");
        environment.LowIntensityButton = Option(intensity, "Low", (int)Action.LOW);
        environment.ModerateIntensityButton = Option(intensity, "Moderate", (int)Action.MODERATE);
        environment.HighIntensityButton = Option(intensity, "High", (int)Action.HIGH);

        var failures = Category<HDES_PI_Failure>(panel, "Failures");
        // The puncture and engine-failure options take StartVehicle's button constants as action
        // ids. Brake failure gets none, so no HDES_PI_Value is added to it.
        failures.BreakdownSelectables.Add(new HDES_PI_Failure.BreakdownSelectable { id = BreakdownId.Puncture, component = Option(failures.gameObject, "Puncture", StartVehicle.PunctureButton) });
        failures.BreakdownSelectables.Add(new HDES_PI_Failure.BreakdownSelectable { id = BreakdownId.EngineFailure, component = Option(failures.gameObject, "EngineFailure", StartVehicle.EngineFailureButton) });
        failures.BreakdownSelectables.Add(new HDES_PI_Failure.BreakdownSelectable { id = BreakdownId.BrakeFailure, component = Option(failures.gameObject, "BrakeFailure") });
        // The repair option is kept apart from the breakdown list and leaves its id unset.
        failures.restoreButton = new HDES_PI_Failure.BreakdownSelectable { component = Option(failures.gameObject, "RepairAll", 198) };

        var collisions = Category<HDES_PI_InstructorCollision>(panel, "Collisions");
        collisions.EnableButton = Option(collisions.gameObject, "CollisionsOn", (int)Action.INSTRUCTORCOLLISIONON);
        collisions.DisableButton = Option(collisions.gameObject, "CollisionsOff", (int)Action.INSTRUCTORCOLLISIONOFF);
        // Both collision toggles also get an HCOM_PI_PhysicsButton beside their HDES_PI_Value.
        collisions.EnableButton.gameObject.AddComponent<HCOM_PI_PhysicsButton>();
        collisions.DisableButton.gameObject.AddComponent<HCOM_PI_PhysicsButton>();

        var traffic = Category<HDES_PI_Traffic>(panel, "TrafficEvents");
        // Only the roadside charge option sends an action; the other four traffic events are
        // toggles without HDES_PI_Value.
        traffic.TrainSelectable = Option(traffic.gameObject, "Train");
        traffic.AmbushSelectable = Option(traffic.gameObject, "Ambush");
        traffic.BarricadeSelectable = Option(traffic.gameObject, "Barricade");
        traffic.SuspiciousVehicleIEDSelectable = Option(traffic.gameObject, "RoadsideCharge", (int)Action.SUSPICIOUSVEHICLEIED);
        traffic.DeadAnimalIEDSelectable = Option(traffic.gameObject, "DeadAnimalCharge");
    }

    /// <summary>
    /// A category of the instructor panel: its descriptor on an object of its own, which is the
    /// root that an unavailable category takes away.
    /// </summary>
    private static T Category<T>(GameObject panel, string name) where T : AbstractHComponentDescriptor
    {
        var category = Child(panel, name);
        // AddComponent needs T to be a component, which the constraint to
        // AbstractHComponentDescriptor, a MonoBehaviour, ensures.
        var descriptor = category.AddComponent<T>();
        descriptor.RootPanel = category.AddComponent<RectTransform>();
        return descriptor;
    }

    /// <summary>
    /// A toggle in a row of its own; an action id makes it an event button that sends it.
    /// </summary>
    private static Toggle Option(GameObject parent, string name, int actionId = -1)
    {
        // Example: Option(failures.gameObject, "Puncture") takes child PunctureRow, then its child
        // Puncture, puts the Toggle on Puncture and sets the text of its Label child to
        // "Puncture".
        var option = Child(Child(parent, name + "Row"), name);
        var toggle = option.AddComponent<Toggle>();
        Label(option, "Label").text = name;
        // The default of -1 leaves the option without HDES_PI_Value; any id from 0 up, 0 included,
        // adds one.
        if (actionId >= 0) option.AddComponent<HDES_PI_Value>().actionId = actionId;
        return toggle;
    }

    private static Toggle CameraButton(HDES_PI_GeneralCamera panel, string name)
    {
        // No action id is passed, so camera buttons never get an HDES_PI_Value.
        var toggle = Option(panel.gameObject, name);
        toggle.gameObject.AddComponent<HCOM_PI_CameraButton>();
        return toggle;
    }
}
