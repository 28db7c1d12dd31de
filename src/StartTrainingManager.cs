using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

/// <summary>
/// The training manager's part of the scene, built in code. The TM product's scene holds the
/// scenery props that a training manager exercise does without (tagged DisabledInTM), which its
/// loader plugin hides; in TrainingManager mode the scene is the exercise editor
/// (StartTrainingManager.Editor.cs); an exercise with a training manager exercise gets the
/// exercise runtime (StartTrainingManager.Exercise.cs).
/// </summary>
public static partial class StartTrainingManager
{
    public static void AddToScene(GameObject scene, SceneContext sceneContext)
    {
        bool tmProduct = JALTALORMonoInstaller.Configuration.GetValue("Product_Key") == "TM";
        if (tmProduct)
        {
            var props = new GameObject("ExerciseProps");
            props.AddComponent<MultiTag>().AddTag(Tags.DisabledInTM);
            sceneContext.Installers.Add(scene.AddComponent<LoaderPluginInstaller>());
            ReportLoaderPlugin(sceneContext);
        }
        if (tmProduct && SimMode.IsTrainingManagerMode())
            sceneContext.Installers.Add(AddEditorInstaller(scene, sceneContext));
        else if (HasTrainingManagerExercise(ProjectContext.Instance.Container.Resolve<IContextService>().CurrentExerciseConfiguration))
            sceneContext.Installers.Add(AddExerciseInstaller(scene, sceneContext));
    }

    /// <summary>
    /// The TM product's scene binds the loader plugin that adapts it to the base product.
    /// </summary>
    public class LoaderPluginInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<TMLoaderPlugin>().AsSingle();
        }
    }

    /// <summary>
    /// Logs what the TM loader plugin did to the scene once it has run: the objects it hid, and
    /// the items the add-item menu offers.
    /// </summary>
    private static void ReportLoaderPlugin(SceneContext sceneContext)
    {
        sceneContext.PostResolve += () =>
        {
            var container = sceneContext.Container;
            if (!container.HasBinding<ITMLoaderPlugin>()) return;
            var shown = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList();
            container.Resolve<ITMLoaderPlugin>().OnPluginInitialized += plugin =>
            {
                JALTALORMonoInstaller.Configuration.TryGetValue("Configuration_TMBaseProduct", out string product);
                var hidden = shown.Where(go => go != null && !go.activeSelf).Select(go => go.name);
                var report = "TM loader plugin [" + product + "]: hid " + string.Join(", ", hidden);
                var addItem = container.TryResolve<AddItemController>();
                if (addItem != null)
                    report += "; add-item menu offers " + string.Join(", ", new[] { addItem.AssetButton, addItem.LogSimAssetButton, addItem.PalletButton }.Where(b => b.activeSelf).Select(b => b.name));
                Debug.Log(report);
            };
        };
    }
}
