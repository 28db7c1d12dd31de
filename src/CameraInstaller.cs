/*
 * Binds the rearview service, the rearview camera and runtime tool prefabs, an environment type
 * and a frame-rate service into the Zenject container. InstallBindings runs the rearview part
 * first, then the frame-rate part. The rearview implementation is picked from the active scene's
 * name and may then be replaced by a type name from a custom services definition. The environment
 * type comes from matching the SCENARIO exercise parameter against the configured parameter
 * database. The frame-rate service is bound unless the product key is "Lift".
 */
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Dynadvert.Services;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.FrameRateService;
using TellaDor.SimulatorModes;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

using static TellaDor.Services.EnvironmentService.EnvironmentInstaller;

/// <summary>
/// These istances are important for the final PIs
/// </summary>
public class CameraInstaller : JALTALORMonoInstaller
{
    [Inject] 
    private TellaDor.Configuration.IConfiguration _configuration;
    
    [Inject]
    private IContextService _contextService;

    public GameObject frameRateService;
    public GameObject rearviewCamera;
    public GameObject rearviewRuntimeTool;

    public override void InstallBindings()
    {
        InstallRearviewService();
        InstallFrameRateService();
    }

    private void InstallRearviewService()
    {
        string scene;
        
        // A scene name containing "Algoryx" gets the dummy service and also skips the custom
        // override below.
        Type serviceImpl = 
            SceneManager.GetActiveScene().name.Contains("Algoryx")?
                typeof(DummyRearviewService): typeof(RearviewService);
    
        if (serviceImpl != typeof(DummyRearviewService))
        {
            //Custom Implementation & beat default implementation.
            CustomServicesDefinition customServicesDefinition = CustomServicesDefinition(Container);
            if (customServicesDefinition != null)
            {
                // A non-empty type name here replaces RearviewService; a null definition or empty
                // name keeps the default.
                if (!string.IsNullOrEmpty(customServicesDefinition.RearviewServiceImpl))
                    serviceImpl = Type.GetType(customServicesDefinition.RearviewServiceImpl);
            }
        }
        
        Container.BindInterfacesTo(serviceImpl).AsSingle();
        
        // Each injection into RearviewDescriptor gets RearviewCameras from a fresh instance of the
        // rearviewCamera prefab; nothing else can resolve it.
        Container.Bind<RearviewCameras>().To<RearviewCameras>().
            FromComponentInNewPrefab(rearviewCamera).AsTransient().
            WhenInjectedInto<RearviewDescriptor>();
        
        // NonLazy makes the runtime tool prefab instantiate when the container starts, even if
        // nothing injects it.
        Container.Bind<RearviewRuntimeTool>().
            FromComponentInNewPrefab(rearviewRuntimeTool).AsSingle().NonLazy();

        // Kept as the result when the context has no SCENARIO parameter.
        EnvironmentInstaller.Settings.EnvironmentType environmentType = Settings.EnvironmentType.Unity;

        if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
        {
            // A scene that no value of the SCENARIO parameter matches keeps Unity.
            ExerciseParamValue param = _configuration.OriginalSimParametersDB.GetParamByID(
                    "SCENARIO").Values.FirstOrDefault(x => x.Value.Equals(scene));

            // The null-conditional covers a scenario with no matching value as well as a value
            // with no DebugEnvironment.
            if (ObjectUtil.IsNotNull(param?.DebugEnvironment))
            {
                // "0" selects Unity; any other non-null value selects DebugUnity.
                environmentType = param.DebugEnvironment.Equals("0") ? 
                    Settings.EnvironmentType.Unity :
                    Settings.EnvironmentType.DebugUnity;
            }
        }

        // Bound as an instance so consumers inject the chosen enum value directly.
        Container.BindInstance(environmentType);
    }


    private void InstallFrameRateService()
    {
        // Only an exact, case-sensitive "Lift" product key skips the frame-rate service.
        if (!Configuration.GetValue("Product_Key").Equals("Lift"))
        {
            Container.BindInterfacesTo<FrameRateService>().FromComponentInNewPrefab(frameRateService).AsSingle();
        }
        
    }
}
