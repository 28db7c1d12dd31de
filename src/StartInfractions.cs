using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// The scene's infractions part, built in code: the infraction installer with the infraction
/// service prefab, whose children are the detectors a car's exercise has (speed limit,
/// collisions, and passing a stopped vehicle: over 30 km/h within 30 m of it).
/// </summary>
public static class StartInfractions
{
    /// <summary>
    /// The speeding fault's id in the reports, as the detector's prefab sets it.
    /// </summary>
    public const InfractionId SpeedLimitId = (InfractionId)5;

    /// <summary>
    /// The fault of passing a vehicle stopped on the road too fast, as its detector's prefab sets it.
    /// </summary>
    public const InfractionId SpeedLimitCrashId = (InfractionId)6;

    public static InfractionInstaller AddInfractionInstaller(GameObject scene)
    {
        var service = new GameObject("InfractionService");
        service.AddComponent<InfractionService>();
        var speedLimit = Detector<SettedSpeedLimitInfraction>(service, SpeedLimitId, "Infraction_SpeedLimit");
        var collision = Detector<CollisionInfraction>(service, InfractionId.Collision, "Infraction_Collision");
        collision.TagsToCheck = new List<CollisionInfraction.TagInfractionId>
        {
            new CollisionInfraction.TagInfractionId { Tag = Tags.Cone, InfractionId = InfractionId.ConeCollision, category = Category.Efficiency }
        };
        collision.TimeToLowColdDownTime = 0.1f;
        var crash = Detector<SpeedLimitCrashInfraction>(service, SpeedLimitCrashId, "Infraction_SpeedLimitCrash");
        StartScene.Serialize(crash, "Distance", 30f);
        StartScene.Serialize(crash, "_maxSpeedAllowed", 30f);
        EngineHost.MakeAsset(service);
        var installer = scene.AddComponent<InfractionInstaller>();
        installer.infractionServicePrefab = service;
        return installer;
    }

    private static T Detector<T>(GameObject service, InfractionId id, string locutionKey) where T : InfractionMonobehaviour
    {
        var detector = new GameObject(typeof(T).Name).AddComponent<T>();
        detector.transform.SetParent(service.transform, false);
        detector.id = id;
        detector.category = Category.Security;
        detector.locutionKey = locutionKey;
        return detector;
    }
}
