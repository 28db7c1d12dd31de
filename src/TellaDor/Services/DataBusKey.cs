/*
 * Defines a fixed set of named keys for values on the data bus. The constructor is private, so the
 * static fields below are the only instances. Equality and hashing use only the id, which lets
 * keys serve in dictionaries and hash sets. ToString gives the name for display. Ids run from 0 to
 * 105 without gaps and follow the names in ordinal order. Two keys given the same id would compare
 * equal and collide.
 */
namespace TellaDor.Services
{
    /// <summary>
    /// Names one value carried by the data bus. Keys are compared by id.
    /// </summary>
    public class DataBusKey
    {
        /// <summary>
        /// This is the sole identity of a key: Equals and GetHashCode read nothing else, so each
        /// key below must have its own id.
        /// </summary>
        public readonly int id;
        /// <summary>
        /// Display text only; two keys with different names but the same id still compare equal.
        /// </summary>
        public readonly string name;

        /// <summary>
        /// Private, so no code outside this class can create keys; the set is fixed when the type
        /// initializes.
        /// </summary>
        private DataBusKey(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        /// <summary>
        /// True only for another DataBusKey with the same id; null or any other type gives false.
        /// Reference identity plays no part.
        /// </summary>
        public override bool Equals(object obj) => obj is DataBusKey other && other.id == id;
        /// <summary>
        /// The hash is the id itself, matching Equals, so equal keys always hash alike; for
        /// example, RPM hashes to 81.
        /// </summary>
        public override int GetHashCode() => id;
        /// <summary>
        /// Returns the name, so DataBusKey.TurtleMode prints as "TurtleMode".
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// Static fields initialize in text order when the type is first used, and ids are assigned
        /// in the same order, starting at 0.
        /// </summary>
        public static readonly DataBusKey Abs = new DataBusKey(0, "Abs");
        public static readonly DataBusKey AutoSpeedMode = new DataBusKey(1, "AutoSpeedMode");
        public static readonly DataBusKey AutomaticGear = new DataBusKey(2, "AutomaticGear");
        public static readonly DataBusKey AverageVelocity = new DataBusKey(3, "AverageVelocity");
        public static readonly DataBusKey BackWorkLights = new DataBusKey(4, "BackWorkLights");
        public static readonly DataBusKey BatteryFailure = new DataBusKey(5, "BatteryFailure");
        public static readonly DataBusKey BatteryLevel = new DataBusKey(6, "BatteryLevel");
        public static readonly DataBusKey BeamLights = new DataBusKey(7, "BeamLights");
        public static readonly DataBusKey Belt = new DataBusKey(8, "Belt");
        public static readonly DataBusKey BlockedBrake = new DataBusKey(9, "BlockedBrake");
        public static readonly DataBusKey BrakePedal = new DataBusKey(10, "BrakePedal");
        /// <summary>
        /// Ordinal order puts uppercase before lowercase, so BreakDoor (11) comes before Breakdown
        /// (12).
        /// </summary>
        public static readonly DataBusKey BreakDoor = new DataBusKey(11, "BreakDoor");
        public static readonly DataBusKey Breakdown = new DataBusKey(12, "Breakdown");
        public static readonly DataBusKey BusBackDoors = new DataBusKey(13, "BusBackDoors");
        public static readonly DataBusKey BusFrontDoor = new DataBusKey(14, "BusFrontDoor");
        public static readonly DataBusKey CargoFillRate = new DataBusKey(15, "CargoFillRate");
        public static readonly DataBusKey CargoInVehicle = new DataBusKey(16, "CargoInVehicle");
        public static readonly DataBusKey ClutchPedal = new DataBusKey(17, "ClutchPedal");
        public static readonly DataBusKey DifferentialLock = new DataBusKey(18, "DifferentialLock");
        public static readonly DataBusKey DistanceTraveled = new DataBusKey(19, "DistanceTraveled");
        public static readonly DataBusKey DumpPosition = new DataBusKey(20, "DumpPosition");
        public static readonly DataBusKey EngineFailure = new DataBusKey(21, "EngineFailure");
        public static readonly DataBusKey EnginePower = new DataBusKey(22, "EnginePower");
        public static readonly DataBusKey EngineRunning = new DataBusKey(23, "EngineRunning");
        public static readonly DataBusKey EngineTemperature = new DataBusKey(24, "EngineTemperature");
        public static readonly DataBusKey FillRate = new DataBusKey(25, "FillRate");
        public static readonly DataBusKey FloatingMode = new DataBusKey(26, "FloatingMode");
        public static readonly DataBusKey ForwardShift = new DataBusKey(27, "ForwardShift");
        public static readonly DataBusKey FrontFogLights = new DataBusKey(28, "FrontFogLights");
        public static readonly DataBusKey FrontWorkLights = new DataBusKey(29, "FrontWorkLights");
        public static readonly DataBusKey FullBeamLights = new DataBusKey(30, "FullBeamLights");
        public static readonly DataBusKey GasPedal = new DataBusKey(31, "GasPedal");
        /// <summary>
        /// Gear (32) and GearInSecuencial (33) are separate keys; their shared prefix gives them no
        /// link.
        /// </summary>
        public static readonly DataBusKey Gear = new DataBusKey(32, "Gear");
        public static readonly DataBusKey GearInSecuencial = new DataBusKey(33, "GearInSecuencial");
        public static readonly DataBusKey GrillsDrying = new DataBusKey(34, "GrillsDrying");
        public static readonly DataBusKey HandAcceleratorLED = new DataBusKey(35, "HandAcceleratorLED");
        public static readonly DataBusKey HandBrake = new DataBusKey(36, "HandBrake");
        public static readonly DataBusKey Heat = new DataBusKey(37, "Heat");
        public static readonly DataBusKey HeavyLoadMode = new DataBusKey(38, "HeavyLoadMode");
        public static readonly DataBusKey HighCoolingLiquidTemperature = new DataBusKey(39, "HighCoolingLiquidTemperature");
        public static readonly DataBusKey HighHydraulicOilTemperature = new DataBusKey(40, "HighHydraulicOilTemperature");
        public static readonly DataBusKey HighMotorOilTemperature = new DataBusKey(41, "HighMotorOilTemperature");
        public static readonly DataBusKey HydraulicsPrelubrication = new DataBusKey(42, "HydraulicsPrelubrication");
        public static readonly DataBusKey IdleControl = new DataBusKey(43, "IdleControl");
        public static readonly DataBusKey IdleMode = new DataBusKey(44, "IdleMode");
        public static readonly DataBusKey IgnitionKey = new DataBusKey(45, "IgnitionKey");
        /// <summary>
        /// The Inflation keys sit together at ids 46 to 54 only because of the name ordering;
        /// nothing in the class groups them.
        /// </summary>
        public static readonly DataBusKey InflationBurst = new DataBusKey(46, "InflationBurst");
        public static readonly DataBusKey InflationCritic = new DataBusKey(47, "InflationCritic");
        public static readonly DataBusKey InflationLoad = new DataBusKey(48, "InflationLoad");
        public static readonly DataBusKey InflationOn = new DataBusKey(49, "InflationOn");
        public static readonly DataBusKey InflationRoad = new DataBusKey(50, "InflationRoad");
        public static readonly DataBusKey InflationSand = new DataBusKey(51, "InflationSand");
        public static readonly DataBusKey InflationSpeed = new DataBusKey(52, "InflationSpeed");
        public static readonly DataBusKey InflationStandBy = new DataBusKey(53, "InflationStandBy");
        public static readonly DataBusKey InflationTrail = new DataBusKey(54, "InflationTrail");
        public static readonly DataBusKey Infraction = new DataBusKey(55, "Infraction");
        public static readonly DataBusKey IsAutomatic = new DataBusKey(56, "IsAutomatic");
        public static readonly DataBusKey IsContraRotating = new DataBusKey(57, "IsContraRotating");
        public static readonly DataBusKey IsGearboxBlocked = new DataBusKey(58, "IsGearboxBlocked");
        public static readonly DataBusKey IsGearboxShifting = new DataBusKey(59, "IsGearboxShifting");
        /// <summary>
        /// IsManual (60) and IsAutomatic (56) are separate keys, so the bus can hold values for
        /// both at once; nothing here keeps them opposite.
        /// </summary>
        public static readonly DataBusKey IsManual = new DataBusKey(60, "IsManual");
        public static readonly DataBusKey IsPreselectedGear = new DataBusKey(61, "IsPreselectedGear");
        public static readonly DataBusKey IsSpeedSetActive = new DataBusKey(62, "IsSpeedSetActive");
        public static readonly DataBusKey IsTemporalMode = new DataBusKey(63, "IsTemporalMode");
        public static readonly DataBusKey IsTriyingMoveFasterThanSpeedLimit = new DataBusKey(64, "IsTriyingMoveFasterThanSpeedLimit");
        public static readonly DataBusKey LeftBlinkerLights = new DataBusKey(65, "LeftBlinkerLights");
        public static readonly DataBusKey Lift = new DataBusKey(66, "Lift");
        public static readonly DataBusKey LoadCycles = new DataBusKey(67, "LoadCycles");
        public static readonly DataBusKey LoadDumpBrake = new DataBusKey(68, "LoadDumpBrake");
        public static readonly DataBusKey LockedBucket = new DataBusKey(69, "LockedBucket");
        public static readonly DataBusKey LowMotorOilPressure = new DataBusKey(70, "LowMotorOilPressure");
        public static readonly DataBusKey LowTransmissionOilTemperature = new DataBusKey(71, "LowTransmissionOilTemperature");
        /// <summary>
        /// MassLoaded, CargoFillRate and FillRate are three distinct keys. A reader must ask for
        /// the exact key its writer uses, because lookup matches the id, not the meaning.
        /// </summary>
        public static readonly DataBusKey MassLoaded = new DataBusKey(72, "MassLoaded");
        public static readonly DataBusKey MaterialUnloadedOnCrusher = new DataBusKey(73, "MaterialUnloadedOnCrusher");
        public static readonly DataBusKey MotorOilPressure = new DataBusKey(74, "MotorOilPressure");
        public static readonly DataBusKey MotorPreheating = new DataBusKey(75, "MotorPreheating");
        public static readonly DataBusKey NoFuel = new DataBusKey(76, "NoFuel");
        public static readonly DataBusKey Odometer = new DataBusKey(77, "Odometer");
        public static readonly DataBusKey OilFailure = new DataBusKey(78, "OilFailure");
        public static readonly DataBusKey Overheating = new DataBusKey(79, "Overheating");
        public static readonly DataBusKey PositionLights = new DataBusKey(80, "PositionLights");
        /// <summary>
        /// RPM (81) comes before RabbitMode (82) by the same ordinal rule: P sorts before a.
        /// </summary>
        public static readonly DataBusKey RPM = new DataBusKey(81, "RPM");
        public static readonly DataBusKey RabbitMode = new DataBusKey(82, "RabbitMode");
        public static readonly DataBusKey RearFogLights = new DataBusKey(83, "RearFogLights");
        public static readonly DataBusKey Retarder = new DataBusKey(84, "Retarder");
        public static readonly DataBusKey RetarderPedal = new DataBusKey(85, "RetarderPedal");
        public static readonly DataBusKey RightBlinkerLights = new DataBusKey(86, "RightBlinkerLights");
        /// <summary>
        /// The Unloaded keys split by material and place, as with RocksUnloadedOnGround (88) and
        /// SandUnloadedOnGround (91), and each pairing is its own key.
        /// </summary>
        public static readonly DataBusKey RocksUnloadedOnDumper = new DataBusKey(87, "RocksUnloadedOnDumper");
        public static readonly DataBusKey RocksUnloadedOnGround = new DataBusKey(88, "RocksUnloadedOnGround");
        public static readonly DataBusKey RotaryLight = new DataBusKey(89, "RotaryLight");
        public static readonly DataBusKey SandUnloadedOnDumper = new DataBusKey(90, "SandUnloadedOnDumper");
        public static readonly DataBusKey SandUnloadedOnGround = new DataBusKey(91, "SandUnloadedOnGround");
        public static readonly DataBusKey SideShift = new DataBusKey(92, "SideShift");
        public static readonly DataBusKey SnowplowRotaryLights = new DataBusKey(93, "SnowplowRotaryLights");
        public static readonly DataBusKey SufficientMeanSpeed = new DataBusKey(94, "SufficientMeanSpeed");
        /// <summary>
        /// Units appear only in a name, as in TargetSpeedInKmH and TimeTravelInSeconds; the key
        /// itself carries no unit or value type.
        /// </summary>
        public static readonly DataBusKey TargetSpeedInKmH = new DataBusKey(95, "TargetSpeedInKmH");
        public static readonly DataBusKey Tilt = new DataBusKey(96, "Tilt");
        public static readonly DataBusKey TimeTravelInSeconds = new DataBusKey(97, "TimeTravelInSeconds");
        public static readonly DataBusKey Transfer = new DataBusKey(98, "Transfer");
        public static readonly DataBusKey TransmissionBroken = new DataBusKey(99, "TransmissionBroken");
        public static readonly DataBusKey TurtleMode = new DataBusKey(100, "TurtleMode");
        public static readonly DataBusKey UnloadedCargo = new DataBusKey(101, "UnloadedCargo");
        /// <summary>
        /// A key does not limit what kind of value it names: VehicleStaticInfo is an entry like the
        /// flags and readings above.
        /// </summary>
        public static readonly DataBusKey VehicleStaticInfo = new DataBusKey(102, "VehicleStaticInfo");
        public static readonly DataBusKey Velocity = new DataBusKey(103, "Velocity");
        public static readonly DataBusKey WarningLights = new DataBusKey(104, "WarningLights");
        /// <summary>
        /// This is the highest id, 105, so there are 106 keys. A new key added here takes 106. A
        /// key inserted by name in the middle would shift the id, and so the equality and hash, of
        /// every key after it.
        /// </summary>
        public static readonly DataBusKey WastedCargo = new DataBusKey(105, "WastedCargo");
    }
}
