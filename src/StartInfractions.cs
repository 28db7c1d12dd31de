using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// The scene's infractions part, built in code: the infraction installer with the infraction
/// service prefab, whose children are the detectors a car's exercise has (speed limit,
/// collisions, and passing a stopped vehicle: over 30 km/h within 30 m of it), and on the mining
/// scene the dumper faults.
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

    /// <summary>
    /// The mining faults' ids: unloading into a dumper while moving, digging inclined and
    /// sending a dumper away part-filled.
    /// </summary>
    public const InfractionId UnloadWhileMovingId = (InfractionId)7;
    public const InfractionId WrongDiggingId = (InfractionId)8;
    public const InfractionId WrongDumperFillId = (InfractionId)9;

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
        // A product with deformable meshes runs the mining scene, with the dumper faults.
        if (Zenject.ProjectContext.Instance != null && JALTALORMonoInstaller.Configuration.TryGetValue("Product_Has_DeformableMeshes", out bool deformableMeshes) && deformableMeshes)
        {
            Detector<UnloadWhileMovingInfraction>(service, UnloadWhileMovingId, "Infraction_UnloadWhileMoving");
            StartScene.Serialize(Detector<WrongDiggingOperationInfraction>(service, WrongDiggingId, "Infraction_WrongDiggingOperation"), "inclinationForInfraction", 15f);
            Detector<WrongDumperFillOperationInfraction>(service, WrongDumperFillId, "Infraction_WrongDumperFillOperation");
        }
        EngineHost.MakeAsset(service);
        // The detectors are inactive until the service starts those that the scenery applies.
        foreach (var detector in service.GetComponentsInChildren<InfractionMonobehaviour>(true)) detector.gameObject.SetActive(false);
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
