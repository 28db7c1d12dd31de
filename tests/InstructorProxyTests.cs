// The instructor's proxy installer: which hot-key proxies the scenario and the product bring.
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using Xunit;
using Zenject;

public class InstructorProxyTests
{
    /// <summary>
    /// The hook puts a SCENARIO parameter first, with a Quarry value whose HasLoadableDumpers is
    /// the given flag, and validates SCENARIO=Quarry. The simulator then starts in Instructor mode
    /// with any extra settings. The result lists the proxies' types in the order the container
    /// resolves them.
    /// </summary>
    private static List<System.Type> Proxies(string dumpers, params (string key, string value)[] settings)
    {
        SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var scenario = new ParamDefinition { Id = "SCENARIO" };
            scenario.Values.Add(new ExerciseParamValue { Value = "Quarry", HasLoadableDumpers = dumpers });
            container.Resolve<IConfiguration>().OriginalSimParametersDB.Params.Insert(0, scenario);
            container.Resolve<IContextService>().ValidateParameters(new Dictionary<string, string> { ["SCENARIO"] = "Quarry" });
        };
        var sim = Simulation.Start(settings.Append(("Configuration_SimulatorMode", "Instructor")).ToArray());
        return sim.Container.ResolveAll<ITickable>().OfType<BasicPIInputProxy>().Select(p => p.GetType()).ToList();
    }

    [Fact]
    public void DumpersAndDriverImpairmentBringTheirProxies()
    {
        // With no loadable dumpers and default settings, these seven proxies appear, in this
        // order.
        var plain = Proxies("0");
        Assert.Equal(new[] { typeof(TrafficInput), typeof(EnvironmentInput), typeof(SpawnInput), typeof(MapSystemInput), typeof(LocalWindInput), typeof(TellaDor.Services.scene.Input.CameraInput), typeof(TrainingManagerInput) }, plain);

        // Loadable dumpers add the cargo manager proxy and the tiredness setting adds the user
        // behaviour proxy, giving 7 + 2 = 9.
        var full = Proxies("1", ("Product_Has_TirednessLevel", "true"));
        Assert.Contains(typeof(SceneryCargoManagerInput), full);
        Assert.Contains(typeof(UserBehaviorInput), full);
        Assert.Equal(9, full.Count);
    }

    [Fact]
    public void TheSimulationStationHasTheProxiesThatTakeTheInstructorsEvents()
    {
        // A start with default settings must still include EnvironmentInput.
        var sim = Simulation.Start();
        Assert.Contains(sim.Container.ResolveAll<ITickable>(), t => t is EnvironmentInput);
    }
}
