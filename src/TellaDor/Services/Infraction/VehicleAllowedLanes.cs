/*
 * Asset holding a list of lane vehicle types.
 */
namespace TellaDor.Services.Infraction;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class VehicleAllowedLanes : ScriptableObject
{
    /// <summary>
    /// Keeps data saved under the field's former name assignedTypes.
    /// </summary>
    [FormerlySerializedAs("assignedTypes")] 
    public List<TSLaneInfo.VehicleType> allowedLanes;
}
