/*
 * Registers the input handlers with the Zenject container, each as a single instance under all its
 * interfaces, so they get initialized and ticked. The cargo handler is added only when the
 * exercise's SCENARIO parameter names a scenario flagged with loadable dumpers. The user-behavior
 * handler is added only when the product enables breathalyzer or tiredness levels.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.scene.Input;
using Zenject;
using System.Linq;

public class PIInputProxyInstaller : JALTALORMonoInstaller
{
    [Inject] private IContextService _contextService;

    public override void InstallBindings()
    {
        Container.BindInterfacesTo<TrafficInput>().AsSingle();
        Container.BindInterfacesTo<EnvironmentInput>().AsSingle();
        Container.BindInterfacesTo<SpawnInput>().AsSingle();
        Container.BindInterfacesTo<MapSystemInput>().AsSingle();
        Container.BindInterfacesTo<LocalWindInput>().AsSingle();
        Container.BindInterfacesTo<CameraInput>().AsSingle();
        Container.BindInterfacesTo<TrainingManagerInput>().AsSingle();
                

        string scene = string.Empty;
        if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
        {
            // FirstOrDefault yields null when no SCENARIO value matches, which the IsNotNull check
            // below catches; the dumper flag is a string and must equal "1" exactly.
            ExerciseParamValue paramValue = JALTALORMonoInstaller.Configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.FirstOrDefault(x => x.Value.Equals(scene));
            if (ObjectUtil.IsNotNull(paramValue) && paramValue.HasLoadableDumpers.Equals("1"))
            {
                Container.BindInterfacesTo<SceneryCargoManagerInput>().AsSingle();
            }
        }

        bool hasAlcoholChallenge = false;
        bool hasFatigueChallenge = false;
        JALTALORMonoInstaller.Configuration.TryGetValue("Product_Has_BreathalyzerLevel", out hasAlcoholChallenge);
        JALTALORMonoInstaller.Configuration.TryGetValue("Product_Has_TirednessLevel", out hasFatigueChallenge);

        if (hasAlcoholChallenge|| hasFatigueChallenge)
        {
            Container.BindInterfacesTo<UserBehaviorInput>().AsSingle();
        }
    }
}
