/*
 * Holds audio names as static readonly instances, split into four nested classes by kind. Event
 * and Parameters build an AudioID from one string, while Switch and State build an AudioGroupID
 * from a value string and a group string. Each instance is created once, when its nested class is
 * initialized, and is shared by every caller; readonly stops the fields from being reassigned. In
 * Event and Parameters every field name equals its string exactly, so a renamed sound-project name
 * needs its string changed here.
 */
namespace TellaDor.Services.Audio
{
    /// <summary>
    /// The names of the Wwise project's events, RTPC parameters, switches and states. A switch or
    /// state is named group_value.
    /// </summary>
    public static class AudioConstants
    {
        /// <summary>
        /// Fields are in ordinal name order, so CarRidging_On comes before Car_Entities because an
        /// uppercase letter sorts before the underscore. No field refers to another, so static
        /// initialization order has no effect. Off and On pairs such as Horn_Off and Horn_On are
        /// two separate events, not one event with a flag.
        /// </summary>
        public static class Event
        {
            public static readonly AudioID Air_Brake = new AudioID("Air_Brake");
            public static readonly AudioID Amb_Off = new AudioID("Amb_Off");
            public static readonly AudioID Amb_On = new AudioID("Amb_On");
            public static readonly AudioID Aquaplaning = new AudioID("Aquaplaning");
            public static readonly AudioID Arm_Pull_On = new AudioID("Arm_Pull_On");
            public static readonly AudioID Arm_Push_On = new AudioID("Arm_Push_On");
            public static readonly AudioID Belt_On = new AudioID("Belt_On");
            public static readonly AudioID Blind_Sensor_Off = new AudioID("Blind_Sensor_Off");
            public static readonly AudioID Blind_Sensor_On = new AudioID("Blind_Sensor_On");
            public static readonly AudioID Bus_Close_Door = new AudioID("Bus_Close_Door");
            /// <summary>
            /// Bus_Entities is one of five Entities events, with Byke_Entities, Car_Entities,
            /// Moto_Entities and Van_Entities. Parameters holds RPM_Entities, and Switch has a
            /// Velocity_Entities group.
            /// </summary>
            public static readonly AudioID Bus_Entities = new AudioID("Bus_Entities");
            public static readonly AudioID Bus_Open_Door = new AudioID("Bus_Open_Door");
            public static readonly AudioID Bus_Stop_Bell = new AudioID("Bus_Stop_Bell");
            public static readonly AudioID Byke_Entities = new AudioID("Byke_Entities");
            public static readonly AudioID Calado = new AudioID("Calado");
            public static readonly AudioID CarRidging_On = new AudioID("CarRidging_On");
            public static readonly AudioID CarWading_On = new AudioID("CarWading_On");
            public static readonly AudioID Car_Entities = new AudioID("Car_Entities");
            public static readonly AudioID Chains_Off = new AudioID("Chains_Off");
            public static readonly AudioID Chains_On = new AudioID("Chains_On");
            public static readonly AudioID Collision = new AudioID("Collision");
            public static readonly AudioID Collision_Cone = new AudioID("Collision_Cone");
            public static readonly AudioID Cough = new AudioID("Cough");
            public static readonly AudioID Crowd_Bus_In = new AudioID("Crowd_Bus_In");
            public static readonly AudioID Drop_Earth_Off = new AudioID("Drop_Earth_Off");
            public static readonly AudioID Drop_Earth_On = new AudioID("Drop_Earth_On");
            public static readonly AudioID ElectricEngine_On = new AudioID("ElectricEngine_On");
            public static readonly AudioID Entrance_Ramp = new AudioID("Entrance_Ramp");
            public static readonly AudioID Fork_Movement_DOWN = new AudioID("Fork_Movement_DOWN");
            public static readonly AudioID Fork_Movement_L = new AudioID("Fork_Movement_L");
            public static readonly AudioID Fork_Movement_Pitch_DOWN = new AudioID("Fork_Movement_Pitch_DOWN");
            public static readonly AudioID Fork_Movement_Pitch_UP = new AudioID("Fork_Movement_Pitch_UP");
            public static readonly AudioID Fork_Movement_R = new AudioID("Fork_Movement_R");
            public static readonly AudioID Fork_Movement_UP = new AudioID("Fork_Movement_UP");
            public static readonly AudioID Fork_Slide_On = new AudioID("Fork_Slide_On");
            public static readonly AudioID Hit_Fork = new AudioID("Hit_Fork");
            public static readonly AudioID Horn_Off = new AudioID("Horn_Off");
            public static readonly AudioID Horn_On = new AudioID("Horn_On");
            public static readonly AudioID Indicadores_Off = new AudioID("Indicadores_Off");
            public static readonly AudioID Indicadores_On = new AudioID("Indicadores_On");
            public static readonly AudioID Interior_Velocity = new AudioID("Interior_Velocity");
            public static readonly AudioID Joint_In = new AudioID("Joint_In");
            public static readonly AudioID Joint_Out = new AudioID("Joint_Out");
            public static readonly AudioID Marcha_In = new AudioID("Marcha_In");
            public static readonly AudioID Moto_Entities = new AudioID("Moto_Entities");
            public static readonly AudioID Motor_In = new AudioID("Motor_In");
            /// <summary>
            /// Motor_In, Motor_Off and Motor_On each have a distinct _4x4 event, and the caller
            /// picks which one to post.
            /// </summary>
            public static readonly AudioID Motor_In_4x4 = new AudioID("Motor_In_4x4");
            public static readonly AudioID Motor_Off = new AudioID("Motor_Off");
            public static readonly AudioID Motor_Off_4x4 = new AudioID("Motor_Off_4x4");
            public static readonly AudioID Motor_On = new AudioID("Motor_On");
            public static readonly AudioID Motor_On_4x4 = new AudioID("Motor_On_4x4");
            public static readonly AudioID Movement = new AudioID("Movement");
            public static readonly AudioID Movement_Bus = new AudioID("Movement_Bus");
            public static readonly AudioID Movement_Truck = new AudioID("Movement_Truck");
            /// <summary>
            /// Event.None is an ordinary name string, "None", not a null or empty value, and
            /// Switch.None_ below uses the same text.
            /// </summary>
            public static readonly AudioID None = new AudioID("None");
            public static readonly AudioID On_Surface_Wind = new AudioID("On_Surface_Wind");
            public static readonly AudioID Piloto_Error = new AudioID("Piloto_Error");
            public static readonly AudioID PoliceSiren = new AudioID("PoliceSiren");
            public static readonly AudioID Reverse_Off = new AudioID("Reverse_Off");
            public static readonly AudioID Reverse_On = new AudioID("Reverse_On");
            public static readonly AudioID Rolling_Off = new AudioID("Rolling_Off");
            public static readonly AudioID Rolling_On = new AudioID("Rolling_On");
            public static readonly AudioID Sensor_Park_On = new AudioID("Sensor_Park_On");
            public static readonly AudioID SholveArm_Stop = new AudioID("SholveArm_Stop");
            public static readonly AudioID Sholve_InOut_Off = new AudioID("Sholve_InOut_Off");
            public static readonly AudioID Sholve_In_On = new AudioID("Sholve_In_On");
            public static readonly AudioID Sholve_On_Pull = new AudioID("Sholve_On_Pull");
            public static readonly AudioID Sholve_On_Push = new AudioID("Sholve_On_Push");
            public static readonly AudioID Siren_Off = new AudioID("Siren_Off");
            public static readonly AudioID Siren_On = new AudioID("Siren_On");
            public static readonly AudioID Skid_Off = new AudioID("Skid_Off");
            public static readonly AudioID Skid_On = new AudioID("Skid_On");
            public static readonly AudioID Snowplough_Off = new AudioID("Snowplough_Off");
            public static readonly AudioID Snowplough_On = new AudioID("Snowplough_On");
            public static readonly AudioID Speedlimitwarning = new AudioID("Speedlimitwarning");
            public static readonly AudioID Stabilizer_Off = new AudioID("Stabilizer_Off");
            public static readonly AudioID Stabilizer_On = new AudioID("Stabilizer_On");
            public static readonly AudioID Telephone = new AudioID("Telephone");
            public static readonly AudioID Test_Off = new AudioID("Test_Off");
            public static readonly AudioID Test_On = new AudioID("Test_On");
            public static readonly AudioID Van_Entities = new AudioID("Van_Entities");
            public static readonly AudioID Weather_Off = new AudioID("Weather_Off");
            public static readonly AudioID Weather_On = new AudioID("Weather_On");
        }

        /// <summary>
        /// RTPC names, again one AudioID per string and in name order. Aquaplaning here and
        /// Event.Aquaplaning hold the same string but are separate instances of the same type, so
        /// only the nested class they are read from tells an event from a parameter.
        /// </summary>
        public static class Parameters
        {
            public static readonly AudioID Aquaplaning = new AudioID("Aquaplaning");
            public static readonly AudioID Crowd_Intensity_Bus_In = new AudioID("Crowd_Intensity_Bus_In");
            public static readonly AudioID Distance = new AudioID("Distance");
            public static readonly AudioID MasterVolume = new AudioID("MasterVolume");
            public static readonly AudioID Pitch = new AudioID("Pitch");
            public static readonly AudioID RPM_Entities = new AudioID("RPM_Entities");
            public static readonly AudioID Rpm = new AudioID("Rpm");
            public static readonly AudioID Rpm_4x4 = new AudioID("Rpm_4x4");
            public static readonly AudioID Tilt = new AudioID("Tilt");
            /// <summary>
            /// Velocidad, Velocity and Velocity_Electric are three distinct strings, so they name
            /// three distinct parameters.
            /// </summary>
            public static readonly AudioID Velocidad = new AudioID("Velocidad");
            public static readonly AudioID Velocity = new AudioID("Velocity");
            public static readonly AudioID Velocity_Electric = new AudioID("Velocity_Electric");
            public static readonly AudioID WeatherVolume = new AudioID("WeatherVolume");
        }

        /// <summary>
        /// Each AudioGroupID takes the value first and the group second, and the field name is the
        /// group, an underscore, then the value; Rolling_Asphalt is value "Asphalt" in group
        /// "Rolling". Values and groups can contain underscores themselves, so a field name cannot
        /// be split at its first underscore: Skid_Surface_Skid_Earth is value "Skid_Earth" in group
        /// "Skid_Surface".
        /// </summary>
        public static class Switch
        {
            /// <summary>
            /// None_ is the only entry whose group argument is string.Empty. Its field name ends in
            /// an underscore instead of following the group-then-value form.
            /// </summary>
            public static readonly AudioGroupID None_ = new AudioGroupID("None", string.Empty);
            /// <summary>
            /// The Rodadura group repeats its name inside each value, as in Rodadura_Asfalto, so
            /// these field names carry Rodadura twice. The Skid group does the same with Skid.
            /// </summary>
            public static readonly AudioGroupID Rodadura_Rodadura_Asfalto = new AudioGroupID("Rodadura_Asfalto", "Rodadura");
            public static readonly AudioGroupID Rodadura_Rodadura_Hierba = new AudioGroupID("Rodadura_Hierba", "Rodadura");
            public static readonly AudioGroupID Rodadura_Rodadura_Tierra = new AudioGroupID("Rodadura_Tierra", "Rodadura");
            /// <summary>
            /// Rolling and Rodadura are separate groups, as are Skid and Skid_Surface, each with
            /// its own set of values.
            /// </summary>
            public static readonly AudioGroupID Rolling_Asphalt = new AudioGroupID("Asphalt", "Rolling");
            public static readonly AudioGroupID Rolling_Earth = new AudioGroupID("Earth", "Rolling");
            public static readonly AudioGroupID Sirens_Ambulance = new AudioGroupID("Ambulance", "Sirens");
            public static readonly AudioGroupID Sirens_Fire = new AudioGroupID("Fire", "Sirens");
            public static readonly AudioGroupID Sirens_Police = new AudioGroupID("Police", "Sirens");
            public static readonly AudioGroupID Skid_Skid_Asfalto = new AudioGroupID("Skid_Asfalto", "Skid");
            public static readonly AudioGroupID Skid_Skid_Hierba = new AudioGroupID("Skid_Hierba", "Skid");
            public static readonly AudioGroupID Skid_Skid_Tierra = new AudioGroupID("Skid_Tierra", "Skid");
            public static readonly AudioGroupID Skid_Surface_Skid_Earth = new AudioGroupID("Skid_Earth", "Skid_Surface");
            public static readonly AudioGroupID Skid_Surface_Skid_Wet = new AudioGroupID("Skid_Wet", "Skid_Surface");
            /// <summary>
            /// Velocity_Entities has four values, listed High, Idle, Low, Mid in name order rather
            /// than by size.
            /// </summary>
            public static readonly AudioGroupID Velocity_Entities_High = new AudioGroupID("High", "Velocity_Entities");
            public static readonly AudioGroupID Velocity_Entities_Idle = new AudioGroupID("Idle", "Velocity_Entities");
            public static readonly AudioGroupID Velocity_Entities_Low = new AudioGroupID("Low", "Velocity_Entities");
            public static readonly AudioGroupID Velocity_Entities_Mid = new AudioGroupID("Mid", "Velocity_Entities");
            /// <summary>
            /// Weather is one group of nine values: Hail, Rain and Snow, each at High, Low and Mid.
            /// A switch group holds one active value, so setting a Snow value replaces any Rain
            /// value.
            /// </summary>
            public static readonly AudioGroupID Weather_Hail_High = new AudioGroupID("Hail_High", "Weather");
            public static readonly AudioGroupID Weather_Hail_Low = new AudioGroupID("Hail_Low", "Weather");
            public static readonly AudioGroupID Weather_Hail_Mid = new AudioGroupID("Hail_Mid", "Weather");
            public static readonly AudioGroupID Weather_Rain_High = new AudioGroupID("Rain_High", "Weather");
            public static readonly AudioGroupID Weather_Rain_Low = new AudioGroupID("Rain_Low", "Weather");
            public static readonly AudioGroupID Weather_Rain_Mid = new AudioGroupID("Rain_Mid", "Weather");
            public static readonly AudioGroupID Weather_Snow_High = new AudioGroupID("Snow_High", "Weather");
            public static readonly AudioGroupID Weather_Snow_Low = new AudioGroupID("Snow_Low", "Weather");
            public static readonly AudioGroupID Weather_Snow_Mid = new AudioGroupID("Snow_Mid", "Weather");
        }

        /// <summary>
        /// Uses the same value-then-group arguments as Switch. Unlike the other classes, its
        /// entries are not in name order: Open comes before Close and In before Out. Door_Bus and
        /// Tunnel are the only two state groups, and each has two values.
        /// </summary>
        public static class State
        {
            public static readonly AudioGroupID Door_Bus_Open = new AudioGroupID("Open", "Door_Bus");
            public static readonly AudioGroupID Door_Bus_Close = new AudioGroupID("Close", "Door_Bus");
            public static readonly AudioGroupID Tunnel_In = new AudioGroupID("In", "Tunnel");
            public static readonly AudioGroupID Tunnel_Out = new AudioGroupID("Out", "Tunnel");
        }
    }
}
