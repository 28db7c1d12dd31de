using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The circuit's grounds other than its road, which the vehicles' wheels find under them: a
/// gravel verge left of the road and an expansion joint across it; and the project's physic
/// materials, one of each name, which the ground material manager and the wheel audio managers
/// hold (the scenery's colliders hold copies from its bundle, which the physic environment points
/// at these).
/// </summary>
public static class StartGrounds
{
    public const string Asphalt = "Asphalt", Gravel = "Gravel", ExpansionJoint = "ExpansionJoint";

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
