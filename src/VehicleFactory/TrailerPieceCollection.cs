using System;

namespace VehicleFactory
{
    /// <summary>
    /// A trailer's pieces: those of every vehicle plus the front joint.
    /// </summary>
    [Serializable]
    public class TrailerPieceCollection : VehiclePieceCollection
    {
        public VehiclePiece frontJointPrefab;
    }
}
