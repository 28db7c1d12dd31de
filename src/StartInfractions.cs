using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// The scene's infractions part, built in code: the infraction installer with the infraction
/// service prefab, whose children are the detectors a car's exercise has (speed limit and
/// collisions).
/// </summary>
public static class StartInfractions
{
    /// <summary>
    /// The speeding fault's id in the reports, as the detector's prefab sets it.
    /// </summary>
    public const InfractionId SpeedLimitId = (InfractionId)5;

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
