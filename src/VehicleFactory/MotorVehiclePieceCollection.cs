using System;

namespace VehicleFactory
{
    /// <summary>
    /// A driven vehicle's pieces: those of every vehicle plus fuel tank, perception, camera and
    /// rear-view pivots, windshield and two gadget slots.
    /// </summary>
    [Serializable]
    public class MotorVehiclePieceCollection : VehiclePieceCollection
    {
        public VehiclePiece fuelTankPrefab;
        public VehiclePiece perceptionPrefab;
        public VehiclePiece cameraPivotPrefab;
        public VehiclePiece piDrivingCameraPivotPrefab;
        public VehiclePiece rearviewPivotsPrefab;
        public VehiclePiece windshieldPrefab;
        public VehiclePiece gadget0Prefab;
        public VehiclePiece gadget1Prefab;
    }
}
