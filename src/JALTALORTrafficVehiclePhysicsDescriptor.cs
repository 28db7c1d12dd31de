/*
 * Exposes a traffic vehicle's serialized front wheel colliders, back wheel colliders and main
 * collider through read-only properties. The lists themselves are returned, not copies.
 */
using System.Collections.Generic;
using UnityEngine;

public class JALTALORTrafficVehiclePhysicsDescriptor : MonoBehaviour
{
    [SerializeField] private List<WheelCollider> _frontWheels;
    [SerializeField] private List<WheelCollider> _backWheels;
    [SerializeField] private Collider _collider;

    public List<WheelCollider> FrontWheels => _frontWheels;
    public List<WheelCollider> BackWheels => _backWheels;
    public Collider VehicleCollider => _collider;
}
