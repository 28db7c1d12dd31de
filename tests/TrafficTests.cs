// Road traffic: traffic vehicles built from their pieces and set up in the program's container, their lights, the crossing entities and the roadside explosions.
using System.Reflection;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class TrafficTests
{
    /// <summary>An environment that is not ready yet: every call does nothing.</summary>
    public class QuietEnvironment : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? System.Activator.CreateInstance(targetMethod.ReturnType) : null;
    }

    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    private static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    private static GameObject TrafficCarPrefab()
    {
        var car = new GameObject("TrafficCar");
        car.AddComponent<Rigidbody>();
        car.AddComponent<JALTALORTrafficAI>();
        car.AddComponent<JALTALORTrafficNavigator>();
        var body = car.AddComponent<JALTALORTrafficSimpleCar>();
        var graphics = car.AddComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
        graphics.ChasisRenderer = car.AddComponent<MeshRenderer>();
        body.GraphicsDescriptor = graphics;
        body.BrakeLights.ShaderPropertyName = "_BrakeLights";
        car.AddComponent<EmergencyCarLightsController>();
        EngineHost.MakeAsset(car);
        return car;
    }

    private static float Property(GameObject car, string name)
    {
        var block = new MaterialPropertyBlock();
        car.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>().ChasisRenderer.GetPropertyBlock(block);
        return block.GetFloat(name);
    }

    [Fact]
    public void ATrafficCarBrakesWithLightsOnAndAnEmergencyCarFlashes()
    {
        var sim = Simulation.Start();
        sim.Container.Bind<IEnvironmentService>().FromInstance(DispatchProxy.Create<IEnvironmentService, QuietEnvironment>());
        var car = sim.Container.InstantiatePrefab(TrafficCarPrefab());
        car.GetComponent<JALTALORTrafficSimpleCar>().Initialize();

        car.GetComponent<JALTALORTrafficSimpleCar>().BrakeLight(10f);
        EngineHost.RunFrames(50);
        Assert.Equal(0f, Property(car, "_BrakeLights"));

        car.GetComponent<JALTALORTrafficSimpleCar>().BrakeLight(1f);
        EngineHost.RunFrames(30);
        Assert.Equal(0f, Property(car, "_BrakeLights"));
        EngineHost.RunFrames(20);
        Assert.Equal(8f, Property(car, "_BrakeLights"));

        var first = Property(car, "_Emergency");
        EngineHost.RunFrames(20);
        Assert.NotEqual(first, Property(car, "_Emergency"));
    }

    [Fact]
    public void ACrossingEntityWalksAtItsSpeedAndGoesBackToThePool()
    {
        var sim = Simulation.Start();
        var prefab = new GameObject("Pedestrian");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<CrossingEntityMovement>().kmhSpeed = 3.6f;
        EngineHost.MakeAsset(prefab);
        var pool = new GameObject("EntitiesPool");
        var entity = sim.Container.InstantiatePrefab(prefab).GetComponent<CrossingEntityMovement>();
        entity.transform.position = Vector3.zero;

        entity.Active(pool);
        EngineHost.RunFrames(50);
        Assert.Equal(1f, entity.transform.position.z, 2);

        EngineHost.RunFrames(800);
        Assert.Same(pool.transform, entity.transform.parent);
    }

    [Fact]
    public void ARoadsideChargeBlowsUpUnderTheUserVehicleAndGoesBackToItsContainer()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var prefab = new GameObject("ArmyExplosion");
        var explosion = prefab.AddComponent<ArmyExplosionEvent>();
        var particles = new GameObject("Particles").AddComponent<ParticleSystem>();
        particles.transform.SetParent(prefab.transform);
        var mesh = new GameObject("Charge");
        mesh.transform.SetParent(prefab.transform);
        Set(explosion, "explosionParticles", particles);
        Set(explosion, "goBeforeExplosion", mesh);
        Set(explosion, "explosionAudio", prefab.AddComponent<AudioSource>());
        EngineHost.MakeAsset(prefab);
        var container = new GameObject("ExplosionEventsContainer");
        var charge = sim.Container.InstantiatePrefab(prefab).GetComponent<ArmyExplosionEvent>();
        charge.ArmyExplosionsContainer = container;
        charge.Init();
        charge.transform.position = new Vector3(0, 0, 50);

        var user = ((MonoBehaviour)sim.Resolve<IVehicleService>().MainVehicle).GetComponentInChildren<BoxCollider>();
        charge.gameObject.SendMessage("OnTriggerEnter", user);
        Assert.True(charge.Exploded);
        Assert.True(Get<ParticleSystem>(charge, "explosionParticles").isPlaying);
        EngineHost.RunFrames(30);
        Assert.Equal(new Vector3(5000, 5000, 5000), Get<GameObject>(charge, "goBeforeExplosion").transform.position);

        EngineHost.RunFrames(250);
        Assert.Same(container.transform, charge.transform.parent);
    }
}
