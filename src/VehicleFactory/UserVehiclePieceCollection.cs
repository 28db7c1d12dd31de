using System;

namespace VehicleFactory
{
    /// <summary>
    /// The pieces that only the user's vehicle has: the external camera pivots.
    /// </summary>
    [Serializable]
    public class UserVehiclePieceCollection : BaseVehiclePieceCollection
    {
        public VehiclePiece externalCameraPivotsPrefab;
    }
}
