using System;

namespace VehicleFactory
{
    /// <summary>
    /// The pieces every vehicle has: root, physics, model, cargo, rear joint and lights.
    /// </summary>
    [Serializable]
    public class VehiclePieceCollection : BaseVehiclePieceCollection
    {
        public VehiclePiece rootPrefab;
        public VehiclePiece physicsPrefab;
        public VehiclePiece model3DPrefab;
        public VehiclePiece cargoPrefab;
        public VehiclePiece behindJointPrefab;
        public VehiclePiece lightsPrefab;
    }
}
