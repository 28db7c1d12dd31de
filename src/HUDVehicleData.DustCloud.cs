/*
 * Gives HUDVehicleData a public offset vector for its dust cloud.
 */
using UnityEngine;

public partial class HUDVehicleData
{
    public Vector3 _dustCloudOffset;
}
