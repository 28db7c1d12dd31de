using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The circuit's grounds other than its road, which the vehicles' wheels find under them: a
/// gravel verge left of the road and an expansion joint across it; what the perception's sensors
/// look for by the road (a tunnel's roof, a cone, a power line, an escape lane); and the
/// project's physic materials, one of each name, which the ground material manager and the wheel
/// audio managers hold (the scenery's colliders hold copies from its bundle, which the physic
/// environment points at these).
/// </summary>
public static class StartGrounds
{
    public const string Asphalt = "Asphalt", Gravel = "Gravel", ExpansionJoint = "ExpansionJoint", EscapeLane = "Escape Lane";

    /// <summary>
    /// Where the expansion joint crosses the road, and where the gravel verge starts left of it.
    /// </summary>
    public const float ExpansionJointZ = 120f, VergeX = -6f;

    private static readonly Dictionary<string, PhysicMaterial> materials = new Dictionary<string, PhysicMaterial>();

    /// <summary>
    /// The project's physic material of that name (made again once the engine has dropped it).
    /// </summary>
    public static PhysicMaterial Material(string name)
    {
        if (!materials.TryGetValue(name, out var material) || material == null) materials[name] = material = new PhysicMaterial(name);
        return material;
    }

    /// <summary>
    /// Each ground a centimetre above the road, so that a wheel over it touches it first.
    /// </summary>
    public static void AddGrounds()
    {
        AddGround("GravelVerge", Gravel, new Vector3(VergeX - 17f, -0.04f, 450f), new Vector3(34f, 0.1f, 1100f));
        var joint = AddGround("ExpansionJoint", ExpansionJoint, new Vector3(0f, -0.04f, ExpansionJointZ), new Vector3(12f, 0.1f, 0.4f));
        joint.AddComponent<MultiTag>().AddTag(Tags.ExpansionJoint);
    }

    /// <summary>
    /// What the perception's sensors look for, by the road west of spawn point 3 (along z -100,
    /// heading west): a tunnel's roof 4 m up (x -240 to -440, long enough for the ceiling sensor,
    /// which looks once a second, to settle), a cone at the lane's right edge (x -470), a low power
    /// line across the road whose trigger is its 3 m safety distance (x -500) and an escape lane
    /// at x -520, whose ground runs from it to x -562 (the sensor's ray hits it there) and its
    /// trigger from 2 m past it, so that the car is within the sensor's 2 m of the lane when it enters. The cone, the line and the lane tell of
    /// what enters their triggers; the sensors measure to each one's position.
    /// </summary>
    public static void AddRoadside()
    {
        var roof = new GameObject("TunnelRoof") { tag = "T_Tunel" };
        roof.transform.position = new Vector3(-340f, 4.5f, -100f);
        roof.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 12f);
        AddObserved("TrafficCone", Tags.Cone, new Vector3(-470f, 0.4f, -99f), Vector3.zero, new Vector3(0.6f, 0.8f, 0.6f));
        AddObserved("PowerLine", Tags.PowerLine, new Vector3(-500f, 4f, -100f), Vector3.zero, new Vector3(1f, 6f, 12f));
        var lane = AddObserved("EscapeLane", Tags.EscapeLane, new Vector3(-520f, 0f, -100f), new Vector3(-22f, 1f, 0f), new Vector3(40f, 2f, 12f));
        lane.layer = LayerMask.NameToLayer("P_Ground");
        var ground = lane.AddComponent<BoxCollider>();
        ground.sharedMaterial = new PhysicMaterial(EscapeLane);
        ground.center = new Vector3(-21f, -0.04f, 0f);
        ground.size = new Vector3(42f, 0.1f, 12f);
    }

    private static GameObject AddObserved(string name, Tags tag, Vector3 position, Vector3 center, Vector3 size)
    {
        var entity = new GameObject(name);
        entity.transform.position = position;
        var trigger = entity.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = center;
        trigger.size = size;
        entity.AddComponent<MultiTag>().AddTag(tag);
        entity.AddComponent<RigidBodyObservable>();
        return entity;
    }

    private static GameObject AddGround(string name, string material, Vector3 center, Vector3 size)
    {
        var ground = new GameObject(name) { layer = LayerMask.NameToLayer("P_Ground") };
        var collider = ground.AddComponent<BoxCollider>();
        collider.sharedMaterial = new PhysicMaterial(material);
        collider.center = center;
        collider.size = size;
        return ground;
    }
}
