using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using TellaDor.Services;
using TellaDor.Services.Orchestrator.Plugins;
using UnityEngine;
using Zenject;

/// <summary>
/// Installer of the scene context: the orchestrator, its plugins and the order they come up in,
/// taken from the Orchestrator_Plugins setting (contract type names, comma separated), and the
/// scene's services: object creation, culling (and the scene's legacy culling of its deformable
/// surfaces, where it has one), the scene's vegetation and scene audio.
/// </summary>
public class OrchestratorInstaller : JALTALORMonoInstaller
{
    public override void InstallBindings()
    {
        var plugins = Configuration.GetValue("Orchestrator_Plugins") ?? typeof(IServicesLoaderPlugin).FullName;
        var pluginConfiguration = plugins.Split(',').Select(name => FindType(name.Trim())).ToList();
        Container.Bind<List<Type>>().WithId("pluginConfiguration").FromInstance(pluginConfiguration);
        Container.BindInterfacesTo<ServicesLoaderPlugin>().AsSingle();
        Container.BindInterfacesAndSelfTo<OrchestratorFromList>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<GlobalOrchestratorFromList>().AsSingle();
        Container.BindInterfacesAndSelfTo<GameObjectCreationService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<Core.CullingSystem.CullingManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        Container.Bind<Legacy.Culling.CullingManager>().FromComponentInHierarchy().AsSingle();
        Container.BindInterfacesTo<CullingService>().AsSingle();
        Container.BindInterfacesTo<VegetationService>().AsSingle();
        Container.BindInterfacesTo<TellaDor.Services.Audio.SceneAudioService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindIFactory<GameObject[], GameObject, bool>().FromFactory<TellaDor.Services.Audio.LogicVehicleSoundsFactory>();
    }

    /// <summary>
    /// The contract type of that name. An unknown name stands as an empty contract of that name,
    /// which no plugin implements, so the orchestrator reports the plugin as not found.
    /// </summary>
    private static Type FindType(string name)
    {
        return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
            ?? UnknownContracts.DefineType(name, TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract).CreateType();
    }

    private static readonly ModuleBuilder UnknownContracts = AssemblyBuilder
        .DefineDynamicAssembly(new AssemblyName("UnknownPluginContracts"), AssemblyBuilderAccess.Run).DefineDynamicModule("UnknownPluginContracts");
}
