/*
 * Motorcycle input that derives from BaseInput directly, so it disables no VPStandardInput
 * components and stays enabled. Throttle and clutch are separate ThresholdAxisInput instances,
 * each with its own settings.
 */
using Rewired;

using TellaDor.Services;
using TellaDor.Vehicles;


using UnityEngine;
using Zenject;

using Assert = UnityEngine.Assertions.Assert;

namespace VehicleDynamics.Input
{
    public class MotorcycleInput : BaseInput
    {
        public MotorBikeHandleBarInput steeringWheel;
        public ThresholdAxisInput throttle;
        public ThresholdAxisInput clutch;
        public MotorcycleIgnitionInput ignition;
        public SimpleGearInput geabox;
        public MotorcycleBrakesInput brakes;
        public LeanInput lean;
        public kickstandInput kickstand;
        public ManeuverInput maneuver;
        public FallOffInput fallOff;
    }
}
