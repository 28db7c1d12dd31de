using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The traffic lane a vehicle is on: the lane, the vehicle types it allows and, inside a
    /// crossing, the connector being driven.
    /// </summary>
    public class LaneInfo
    {
        public int Id;
        public TSLaneInfo Lane;
        public UnityEngine.Vector3 LaneDirection;
        public List<TSLaneInfo.VehicleType> AllowedVehicleTypes;
        public TSLaneConnector Connector;

        public LaneInfo()
        {
        }

        public LaneInfo(LaneInfo other)
        {
            Id = other.Id;
            Lane = other.Lane;
            LaneDirection = other.LaneDirection;
            AllowedVehicleTypes = other.AllowedVehicleTypes;
            Connector = other.Connector;
        }
    }
}
