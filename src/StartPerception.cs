using Perception;
using UnityEngine;

/// <summary>
/// The user vehicle's perception, built in code as its piece would be: a child of the vehicle's
/// body on its roof, with its own kinematic rigidbody (so that what its sight trigger touches is
/// told to it alone, not to the body) and a sphere trigger of 100 m, the farthest its sensors
/// look, and the sensors' settings.
/// </summary>
public static class StartPerception
{
    public const float SightRadius = 100f;

    public static VehiclePerceptionController AddPerception(GameObject body)
    {
        var piece = new GameObject("Perception") { layer = LayerMask.NameToLayer("Ignore Raycast") };
        piece.transform.SetParent(body.transform, false);
        piece.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        piece.AddComponent<Rigidbody>().isKinematic = true;
        var sight = piece.AddComponent<SphereCollider>();
        sight.isTrigger = true;
        sight.radius = SightRadius;
        var perception = piece.AddComponent<VehiclePerceptionController>();
        perception.parkingSensor.layerMask = LayerMask.GetMask("Default", "P_Obstacle", "P_Traffic");
        perception.blindSpotSensor.maxDistance = 5f;
        perception.blindSpotSensor.blindSpotAngle = new Vector2(100f, 170f);
        perception.expansionJointSensor.maxDistance = 2f;
        perception.brakingAreaSensor.maxDistance = 2f;
        perception.coneSensor.maxDistance = 20f;
        perception.powerLineSensor.maxDistance = 20f;
        return perception;
    }
}
