using UnityEngine;

namespace VehicleFactory
{
    /// <summary>
    /// The pieces the vehicles are assembled from, held beside the vehicle database.
    /// </summary>
    public class VehiclePiecesCollection : MonoBehaviour
    {
    }
}
