/*
 * Sets up simulator input by binding the Rewired-based input system, optional filter chains, event
 * controllers and mappers. Every path binds InputHelper and the input player name first; the
 * installation mode then selects one branch. Instructor mode wraps input in PIFilter, a running
 * second simulator instance gets the filtered editor chain, and otherwise event controllers,
 * mappers, Babel-dependent input and OnGUI input are all bound. When Babel is present, the
 * hardware controller and an unfiltered input system are used; when it is absent, the filter chain
 * replaces them.
 */
using System;
using Rewired;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Utils;
using UnityEngine;
using Zenject;
using IMapper = TellaDor.Services.IMapper;

/// <summary>
/// Packages all @GAME@ rewired inputs(mapping and events)
/// Prepares spefic controllers for windows.
/// </summary>
[AddComponentMenu("JaltaLorNewInstallers/Global Input Installer")]
public class GlobalInputInstaller : JALTALORMonoInstaller
{
    [SerializeField] private GameObject inputSystem;
    
    /// <summary>
    /// Prefix for every log line this installer writes.
    /// </summary>
    private readonly String logTag = "Input Installer"; 
    
    public override void InstallBindings()
    {
        
        Debug.Log(logTag + " Installing GlobalInputInstaller");
        InitializeInputSystem();
    }

    private void InitializeInputSystem()
    {
        Container.Bind<InputHelper>().AsSingle();
        DefineInputPlayerName();
        
        // The instructor check comes first, so an instructor installation takes the PI path even
        // when another simulator instance is running.
        if (SimMode.InstallationMode == TellaDor.SimulatorModes.Mode.Instructor)
        {
            InitializeInputForPI();
        }
        else if (Configuration.IsOtherSimulatorInstanceRunning)
        {
            InitializeInputForEditorWithFilter();
        }
        else
        {
            InitializePIEventsInput();
            InitializeScriptingEventsInput();
            InitializeMappers();
            // In this branch, only this call binds RewiredInputSystem and InputMapSystem, so
            // removing it leaves no input service bound.
            TryInstallBabel();
            InitializeOnGUIInput();
        }
    }

    private void InitializeMappers()
    {
        Container.Bind<IMapper>().To<IgnitionKeyMapper>().AsSingle();
    }

    private void DefineInputPlayerName()
    {
        Configuration.TryGetValue("Product_Input_PlayerName", out string playerName);
        String log =  "Input Player Name Installed: " + playerName;
        Debug.Log(logTag + " "+ log);
        // Consumers must inject this string with the InputPlayerName id to receive it.
        Container.BindInstance(playerName).WithId("InputPlayerName");
    }

    private void TryInstallBabel()
    {
        // Babel present: hardware controller plus unfiltered input from the prefab. Babel absent:
        // the error is logged and the filtered chain is used instead.
        if (BabelInput.Exists())
        {
            InitializaInputForSimulatorHardware();
            InitializeInputForEditorWithoutFilter();                
            string log = String.Format("Babel Found. Status {0}. Installing Input for Babel", BabelInput.initStatusCode);
            Debug.Log(logTag + " " +  log);       
        }
        else
        {
            string reason = String.Format("BABEL error {0}. Installing Input for Editor",BabelInput.initStatusCode);                        
            JALTALORException error = new JALTALORException(20, 2, reason);
            // The exception is only logged, not thrown, so installation continues with the
            // filtered editor input.
            Debug.LogException(error);
            Debug.LogError(logTag + " "+ error.Message);
            InitializeInputForEditorWithFilter();
        }
    }

    private void InitializeOnGUIInput()
    {
        Container.BindInterfacesTo<OnGUIControllerForRewired>().AsSingle();
    }

    /// <summary>
    /// Special controller for product that uses an Unbounded Simulaltor.
    /// </summary>
    private void InitializeInputForEditorWithoutFilter()
    {
        Debug.Log(logTag + " Initialize Input For Editor Without Filter");
        Container.BindInterfacesTo<RewiredInputSystem>().FromComponentInNewPrefab(inputSystem).AsSingle();
        
        Container.BindInterfacesTo<InputMapSystem>().FromComponentInNewPrefab(inputSystem).AsSingle();      
    }

    private void InitializeInputForEditorWithFilter()
    {
        Debug.Log(logTag + " Initialize Input For Editor With Filter");        
        DecorateInput(new []{
            typeof(InvertFilter), 
            typeof(FlankFilter), 
            typeof(DialFilter), 
            typeof(AxisFlankFilter)}
            );

        Container.BindInterfacesTo<InputMapSystem>().FromComponentInNewPrefab(inputSystem).AsSingle();         
    }
    
    /// <summary>
    /// Builds a chain of decorators around RewiredInputSystem. The first decorator is the
    /// IInputService and IGlobalService that ordinary consumers resolve; each decorator receives
    /// the next one as its IInputService, and the last receives RewiredInputSystem. For the four
    /// editor filters: consumers get InvertFilter, which wraps FlankFilter, then DialFilter, then
    /// AxisFlankFilter, then RewiredInputSystem. Each decorator is a single instance also
    /// registered for Zenject's initialize, tick and dispose calls.
    /// </summary>
    private void DecorateInput (Type[] decorators)
    {
        for (var i = 0; i < decorators.Length; i++)
        {
            Type decorator = decorators[i];
            Container.Bind(decorator).AsSingle();
            Container.Bind<IInitializable>().To(decorator).FromResolve();
            Container.Bind<ITickable>().To(decorator).FromResolve();
            Container.Bind<IDisposable>().To(decorator).FromResolve();
         
            // Only the first entry gets an unconditional IInputService binding, so it is what
            // resolves everywhere outside the chain.
            if (i == 0)
            {
                Container.Bind<IInputService>().To(decorator).FromResolve();
                Container.Bind<IGlobalService>().To(decorator).FromResolve();
            }
            else
            {
                // The binding is conditioned on the previous decorator's type, so each link only
                // feeds the one before it.
                Type previousDecorator = decorators[i - 1];
                Container.Bind<IInputService>().To(decorator).FromResolve().WhenInjectedInto(previousDecorator);
            }
        }
        
        Container.Bind<RewiredInputSystem>().FromComponentInNewPrefab(inputSystem).AsSingle();
        // Closes the chain: only the last decorator receives the raw Rewired input.
        Container.Bind<IInputService>().To<RewiredInputSystem>().FromResolve().WhenInjectedInto(decorators[decorators.Length - 1]);
        Container.Bind<IInitializable>().To<RewiredInputSystem>().FromResolve();
    }
        
    /// <summary>
    /// Special controller for PI product. 
    /// </summary>
    private void InitializeInputForPI()
    {
        Debug.Log(logTag + " Initialize Input For PI With Filter");
        // PIFilter is bound by all its interfaces, while RewiredInputSystem's interfaces are
        // visible only to PIFilter, so everything else sees filtered input.
        Container.BindInterfacesTo<PIFilter>().AsSingle();
        Container.BindInterfacesTo<RewiredInputSystem>().FromComponentInNewPrefab(inputSystem).AsSingle().WhenInjectedInto<PIFilter>();
        Container.BindInterfacesTo<InputMapSystem>().FromComponentInNewPrefab(inputSystem).AsSingle();
    }

    private void InitializePIEventsInput()
    {
        Debug.Log(logTag + " Initialize PI Events");        
        Container.BindInterfacesTo<NetControllerForRewired>().AsSingle();
    }

    /// <summary>
    /// Scripting Events Emulator
    /// </summary>
    private void InitializeScriptingEventsInput()
    {
        Debug.Log(logTag + " Initialize Scripting Events");
        // Also bound by its own type so it can be injected as the concrete controller.
        Container.BindInterfacesAndSelfTo<FalseEventsControllerForRewired>().AsSingle();
    }

    private void InitializaInputForSimulatorHardware()
    {
        string controllerTypeName;
        // Without Product_BabelController this just logs and returns; the unfiltered input systems
        // bound in TryInstallBabel are still installed.
        if (!Configuration.TryGetValue("Product_BabelController",out controllerTypeName))
        {
            Debug.Log(logTag + " Babel Controller Not Found For This Product.");
            return;
        }
        
        // The configured name is resolved by reflection; the controller is a single instance
        // registered for initialize and dispose, but not tick.
        Type controllerType = Type.GetType(controllerTypeName);
        Container.Bind(controllerType).AsSingle();
        Container.Bind<IInitializable>().To(controllerType).FromResolve();
        Container.Bind<IDisposable>().To(controllerType).FromResolve();
            
        string log = "Initialize Input For Simulator Hardware: " + controllerType.Name;
        Debug.Log(logTag + " "+ log);
    }
}
