/*
 * Wraps the event arguments for a vehicle around the observer. It exposes distance, type and
 * emergency status, and is forgotten once more than LifeTime seconds pass since the last detection
 * or refresh.
 */
using Perception.Awareness;
using UnityEngine.Events;
using TellaDor.Services;

namespace Perception.Stimulus
{
    public class TrafficVehicleStimulus : StimulusBase
    {

        private const float LifeTime = 2;

        private VehicleAroundEventsArg vehicle;

        public float Distance
        {
            get { return vehicle.Distance; }
        }

        public TSLaneInfo.VehicleType VehicleType
        {
            get
            {
                return vehicle.TrafficVehicleData.VehicleType;
            }
        }

        public TrafficVehicleStimulus(VehicleAroundEventsArg vehicle, IAwareness awareness) : base(Type.Traffic_Vehicle, awareness)
        {
            this.vehicle = vehicle;
        }

        public override object Source
        {
            get { return vehicle; }
        }

        public override bool IsSameSource(object other)
        {
            VehicleAroundEventsArg vehicleAroundEventsArg = other as VehicleAroundEventsArg;

            // Any two vehicles of the same type count as the same source and are merged. If other
            // is not a VehicleAroundEventsArg, the as cast yields null and this line throws
            // NullReferenceException.
            return vehicleAroundEventsArg.TrafficVehicleData.VehicleType == vehicle.TrafficVehicleData.VehicleType;
        }

        public override bool ShouldBeForgotten()
        {
            return CurrentTime - detectedTimeStamp > LifeTime;
        }

        public bool IsEmergencyVehicle()
        {
            return vehicle.IsEmergencyCar;
        }
    }
}
