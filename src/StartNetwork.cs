using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

/// <summary>
/// The network part of the start, as the session launcher would do it: the user vehicle's
/// networked pieces are scene objects, named alike on both stations, its physics piece carries
/// the rigidbody sync, and the station joins the session at the simulation address of the
/// settings (Configuration_NetworkAddress, Configuration_NetworkPort): the trainee's simulator
/// hosts it, the instructor's station connects to it before its scene loads.
/// </summary>
public static class StartNetwork
{
    public const string AddressKey = "Configuration_NetworkAddress";
    public const string PortKey = "Configuration_NetworkPort";

    /// <summary>
    /// The pieces whose copies stand for each other on the two stations; a piece's scene id is its
    /// place here, counted from 1.
    /// </summary>
    private static readonly string[] SceneObjects = { StartVehicle.ModelEntity, StartVehicle.ExternalCameraPivotsEntity, StartVehicle.PhysicsEntity };

    /// <summary>
    /// Runs once the scene's prefabs are registered and before the scene loads.
    /// </summary>
    public static void Start()
    {
        if (ProjectContext.Instance == null || !(SimMode.IsSimulationMode() || SimMode.IsInstructorMode())) return;

        var physics = Resources.Load<GameObject>(StartVehicle.PhysicsEntity.ToBundlePrefabString());
        if (physics != null && physics.GetComponent<VehicleRigidbodySync>() == null) physics.AddComponent<VehicleRigidbodySync>();
        for (int i = 0; i < SceneObjects.Length; i++)
        {
            var piece = Resources.Load<GameObject>(SceneObjects[i].ToBundlePrefabString());
            if (piece != null) piece.GetOrAddComponent<NetworkIdentity>().ForceSceneId(i + 1);
        }
        // The instructor's vehicle, its copy of the trainee's, also carries a copy of the trainee's
        // external camera pivots: the trainee's pivots message names them, and they register as the
        // student's (remote) pivots; the instructor's own, which its camera service makes, are its cameras'.
        var pivots = Resources.Load<GameObject>(StartVehicle.ExternalCameraPivotsEntity.ToBundlePrefabString());
        if (SimMode.IsInstructorMode() && physics != null && pivots != null)
        {
            var trainees = new GameObject("TraineeExternalCameraPivots");
            trainees.transform.SetParent(physics.transform, false);
            foreach (Transform pivot in pivots.transform) Object.Instantiate(pivot.gameObject, trainees.transform, false);
            trainees.AddComponent<NetworkIdentity>().ForceSceneId(System.Array.IndexOf(SceneObjects, StartVehicle.ExternalCameraPivotsEntity) + 1);
        }

        // Settings that name no simulation address leave the station alone.
        var configuration = JALTALORMonoInstaller.Configuration;
        if (!configuration.TryGetValue(AddressKey, out string address) || !configuration.TryGetValue(PortKey, out int port)) return;
        var network = ProjectContext.Instance.Container.Resolve<INetworkService>();
        network.SetSimulationAddress(address, port);
        if (SimMode.IsSimulationMode()) network.StartHost();
        else network.StartClient();
    }
}
