using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VehicleFactory
{
    /// <summary>
    /// The pieces the vehicles are assembled from, held beside the vehicle database.
    /// </summary>
    public class VehiclePiecesCollection : MonoBehaviour
    {
        public List<MotorVehiclePieceCollection> motorVehiclePieceCollections = new List<MotorVehiclePieceCollection>();

        /// <summary>
        /// The pieces of the driven vehicle with that id; null when there is none.
        /// </summary>
        public MotorVehiclePieceCollection GetMotorVehiclePieceCollection(int id)
        {
            return motorVehiclePieceCollections.FirstOrDefault(collection => collection.id == id);
        }
    }
}
