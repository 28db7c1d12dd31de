/*
 * Registers the camera stack with the Zenject container: a factory for logic cameras, the prefab
 * templates that it and other consumers use, one camera service chosen by simulation mode, and the
 * camera settings arrays. Everything is skipped when the Product_Key configuration value is "TM".
 * The settings come either from the serialized asset on this installer or from a Resources asset
 * named by configuration.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using TellaDor.Vehicles;
using TellaDor.Services.AWSCamera;

public class AWSCameraInstallerAGX : JALTALORMonoInstaller
{
    [Serializable]
    public class InstallSettings
    {
        public enum InstallMode
        {
            Standard,
            Debug
        }

        public InstallMode mode;
        public GameObject debugCameraService;
    }

    public InstallSettings installSettings;
    public VehicleCameraSettings cameraSettings;

    public GameObject cameraService;
    public GameObject piCameraService;
    public GameObject replayCameraService;

    [Space]
    public GameObject logicCameraTemplate;
    public GameObject environmentCameraTemplate;
    public GameObject globalCameraTemplate;

    [Space]
    public Shader FogShader;

    public override void InstallBindings()
    {

        if (Configuration.GetValue("Product_Key") == "TM") return;

        Container.BindIFactory<LogicCameraSetting, CamParams, ILogicCamera>().FromFactory<LogicCameraFactory>();


        // The logic camera template is injected only into the logic camera factory, while the
        // environment and global templates are resolved by their ids.
        Container.BindInstance(logicCameraTemplate).WhenInjectedInto<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>();
        Container.BindInstance(environmentCameraTemplate).WithId("environmentCameraTemplate");
        Container.BindInstance(globalCameraTemplate).WithId("globalCameraTemplate");

        
        InstallCameraService();
        Container.BindInterfacesAndSelfTo<PivotHandler>().AsSingle();
        Container.Bind<IAWSCameraSystem>().To<AWSCameraSystem>().AsSingle();
        
        string key;
        // A missing or empty Product_Camera_Settings value falls back to the serialized
        // cameraSettings; otherwise the value is a Resources path whose asset must be a
        // VehicleCameraSettings.
        Configuration.TryGetValue("Product_Camera_Settings", out key);
        if(string.IsNullOrEmpty(key))
        {
            Container.BindInstance(cameraSettings.CameraSettings.ToArray());
            Container.BindInstance(cameraSettings.BehaviourData.ToArray());
        }else{
            VehicleCameraSettings loadedAsset = Resources.Load<ScriptableObject>(key) as VehicleCameraSettings;
            Container.BindInstance(loadedAsset.CameraSettings.ToArray());
            Container.BindInstance(loadedAsset.BehaviourData.ToArray());
        }
    }
    void InstallCameraService()
    {
        // Instructor mode is tested before replay mode, so it wins if both report true; only when
        // neither is true does installSettings.mode choose between the standard and debug prefabs.
        if (SimMode.IsInstructorMode())
        {
            Container.BindInterfacesTo<AWSPIPOCameraService>().FromComponentInNewPrefab(piCameraService).AsSingle();
        }
        else if (SimMode.IsReplayMode())
        {
            Container.BindInterfacesTo<AWSReplayCameraService>().FromComponentInNewPrefab(replayCameraService).AsSingle();
        }
        else
        {
            if (installSettings.mode == InstallSettings.InstallMode.Standard)
            {
                Container.BindInterfacesTo<AWSCameraService>().FromComponentInNewPrefab(cameraService).AsSingle();
            }
            else
            {
                Container.BindInterfacesTo<DebugCameraServiceAGX>().FromComponentInNewPrefab(installSettings.debugCameraService).AsSingle();
            }
        }
    }
}
