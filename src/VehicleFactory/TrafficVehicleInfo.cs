/*
 * Groups the identifiers used for traffic: the Id enum of vehicle models, a subset marking
 * emergency vehicles, ids for crossing entities, and the string names of the light properties and
 * the turning animation parameter.
 */
using System;
using VehicleDynamics;

namespace VehicleFactory
{
    [Serializable]
    public class TrafficVehicleInfo
    {
        /// <summary>
        /// Values must equal the matching Id members (10, 11, 12), because TrafficVehicleType tests
        /// an Id's integer against this enum. An emergency model added to Id must be added here
        /// with the same number.
        /// </summary>
        public enum EmergencyVehicles
        {
            Police = 10,
            FiremanTruck = 11,
            Ambulance = 12
        }

        public enum CrossingEntityId
        {
            /// <summary>
            /// Numbered separately from Id: Pedestrian is 1 here but 7 in Id.
            /// </summary>
            Animal = 0,
            Pedestrian = 1
        }

        public enum Id
        {
            /// <summary>
            /// Values are explicit, and Unity stores serialized enum fields as integers, so
            /// changing an existing number changes which model saved data points to. A new model
            /// takes the next free value, 58.
            /// </summary>
            Focus = 0,
            Golf = 1,
            Caravan = 2,
            RigidTruck = 3, 
            Bus = 4, 
            Motorbike = 5,
            Bicycle = 6,
            Pedestrian = 7,
            Taxi = 8,
            Minibus = 9,
            Police = 10,
            FiremanTruck = 11,
            Ambulance = 12,
            Impala = 13,
            Suzuki = 14,
            Lancia = 15,
            Bus_BRT = 16,
            Kenworth = 17,
            Hilux = 18,
            Dumper = 19,
            BicycleExclusive = 20,
            CRV = 21,
            MazdaCX7 = 22,
            MazdaCX7Mate = 23,
            RenaultClio = 24,
            Passat = 25,
            AudiS5 = 26,
            MercedesSL500 = 27,
            ChevroletVanExpress = 28,
            ChevroletAvalanche = 29,
            Scooter = 30,
            Train = 31,
            Taxi2 = 32,
            Taxi3 = 33,
            RigidTruck2 = 34,
            RigidTruck3 = 35,
            RigidTruck4 = 36,
            RigidTruck5 = 37,
            RigidTruck6 = 38,
            RigidTruck7 = 39,
            Bus2 = 40,
            Bus3 = 41,
            Bus4 = 42,
            Bus5 = 43,
            Bus6 = 44,
            Bus7 = 45,
            ChevroletVanExpressDirt = 46,
            ChevroletAvalancheDirt = 47,
            Mixta3CX = 48,
            Suspect = 49,
            PoliceInterceptor = 50,
            PolicePickupF150 = 51,
            FForklift = 52,
            LForklift = 53,
            ScaniaTanker = 54,
            HitachiEH5000 = 55,
            HitachiEH4000 = 56,
            HitachiEH3500 = 57,
        }
        
        // Light Properties Constants
        /** Light Control Constants**/
        public const string BEAM_LIGHTS_PROPERTY_NAME = "_Beams";
        public const string DIPS_LIGHTS_PROPERTY_NAME = "_PositionDips";
        public const string BRAKE_LIGHTS_PROPERTY_NAME = "_Brakes";
        public const string LBLINKER_LIGHTS_PROPERTY_NAME = "_LBlinker";
        public const string RBLINKER_LIGHTS_PROPERTY_NAME = "_RBlinker";
        public const string EMERGENCY_LIGHTS_PROPERTY_NAME = "_Emergency";
        /**! Light Control Constants**/
        /** Animation Control Constants**/
        public const string TURNING_ANIMATION_PARAMETER = "TurningCoef";
        /**! Animation Control Constants**/
    }
}
