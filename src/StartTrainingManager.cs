using TellaDor.Services.TrainingManager;
using UnityEngine;

/// <summary>
/// The training manager's part of the exercise scene, built in code: the scene service with its
/// step manager, audio, script objects and prefabs. Nothing binds it yet: it needs the locution
/// and output services, which the scene does not have.
/// </summary>
public static class StartTrainingManager
{
    public static GameObject CreateScenePrefab()
    {
        var scene = new GameObject("TrainingManagerSceneService");
        var service = scene.AddComponent<TrainingManagerSceneService>();
        var stepManager = scene.AddComponent<TrainingManagerStepManager>();
        var audio = scene.AddComponent<TrainingManagerAudioManager>();
        StartScene.Serialize(audio, "audioSource", scene.AddComponent<AudioSource>());
        StartScene.Serialize(service, "stepManager", stepManager);
        StartScene.Serialize(service, "audioManager", audio);
        scene.AddComponent<MojoSharp.MojoManager>();
        scene.AddComponent<MojoSharp.SmartObjects.SmartExercise>();
        scene.AddComponent<MojoSharp.SmartObjects.SmartUserVehicle>();
        scene.AddComponent<TrainingManagerScenePrefabs>();
        EngineHost.MakeAsset(scene);
        return scene;
    }
}
