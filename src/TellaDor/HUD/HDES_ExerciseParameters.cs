/*
 * Descriptor for the exercise parameter screen. It holds a header row label with arrays of row
 * labels and row texts. It also holds a detail area for one parameter: title, description, sprite
 * and mini sprite, head and foot backgrounds, a title separator, a category image and a data
 * button object. Finally, it has one HudExerciseParameter for each configurable setting, grouped
 * as scenery, vehicle and user.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ExerciseParameters: AbstractHComponentDescriptor
    {
        public Text DescriptionRowHeaderLabel;
        /// <summary>
        /// Labels and texts are held in separate arrays, so anything that reads them by matching
        /// index needs both arrays to have the same length.
        /// </summary>
        public Text[] DescriptionsRowLabel;
        public Text[] DescriptionsRowText;

        public Text ParamTitle;
        public Text ParamDescription;
        public Image ParamSprite;
        public Image ParamMiniSprite;
        public Image HeadBackground;
        public Image TitleSeparator;
        public Image FootBackground;
        public Image CategoryImage;
        public GameObject ParamDataButton;

        //SCENARY
        public HudExerciseParameter SceneInScene;
        /// <summary>
        /// Each HudExerciseParameter field is its own inspector reference, and one left unassigned
        /// reads as null to any code that uses it.
        /// </summary>
        public HudExerciseParameter DayTimeInScene;
        public HudExerciseParameter WeatherInScene;
        public HudExerciseParameter WeatherIntensityInScene;
        public HudExerciseParameter SpawnPointInScene;
        public HudExerciseParameter WindIntensityInScene;
        public HudExerciseParameter WindDirectionInScene;
        public HudExerciseParameter SnowThicknessInScene;
        public HudExerciseParameter TrafficIntensityInScene;
        public HudExerciseParameter TimeInScene;

        //VEHICLE
        public HudExerciseParameter VehicleInVehicle;
        /// <summary>
        /// The vehicle group covers load settings, transmission, driving aids, the AdvVehicle
        /// assistance fields, chains and inclinometer.
        /// </summary>
        public HudExerciseParameter ChargeTypeInVehicle;
        public HudExerciseParameter ChargeLevelInVehicle;
        public HudExerciseParameter ChargeViscosityInVehicle;
        public HudExerciseParameter LateralChargePositionInVehicle;
        public HudExerciseParameter VerticalChargePositionInVehicle;
        public HudExerciseParameter LongitudinalChargePositionInVehicle;
        public HudExerciseParameter ChargePositionInVehicle;
        public HudExerciseParameter TransmissionTypeInVehicle;
        public HudExerciseParameter AbsInVehicle;
        public HudExerciseParameter AsrInVehicle;
        public HudExerciseParameter EspInVehicle;
        public HudExerciseParameter SpeedLimiterInAdvVehicle;
        public HudExerciseParameter BrakeAssistantInAdvVehicle;
        public HudExerciseParameter CruiseSpeedInAdvVehicle;
        public HudExerciseParameter BlindSpotInAdvVehicle;
        public HudExerciseParameter ParkingSensorInAdvVehicle;
        public HudExerciseParameter ChainsInVehicle;
        public HudExerciseParameter InclinometerInVehicle;

        //USER
        public HudExerciseParameter BreathalyzerInUser;
        /// <summary>
        /// The user group holds only the breathalyzer and tiredness parameters.
        /// </summary>
        public HudExerciseParameter TirednessInUser;
    }
}
