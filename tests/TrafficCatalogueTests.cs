// The traffic vehicle catalogue and the base traffic factory.
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleFactory;
using Xunit;
using Zenject;

public class TrafficCatalogueTests
{
    /// <summary>
    /// Assigns the piece collection to the base class's vehicle field, which the Instantiate
    /// methods then use.
    /// </summary>
    private class Factory : BaseTrafficVehicleFactory
    {
        public Factory(DiContainer container, TrafficVehiclePieceCollection pieces) : base(container) { vehicle = pieces; }
    }

    private class Creator : MonoBehaviour, IDescriptorCreators
    {
        /// <summary>
        /// Starts at Replay, so reading Simulation later proves InitializeCreator was called with
        /// that mode.
        /// </summary>
        public Mode initializedFor = Mode.Replay;
        public void InitializeCreator(Mode mode) => initializedFor = mode;
    }

    [Fact]
    public void OnlyPoliceFiremenAndAmbulancesAreEmergencyVehiclesAndTheFactoryBuildsTheirPieces()
    {
        var sim = Simulation.Start();
        var type = new GameObject("Car").AddComponent<TrafficVehicleType>();
        // Checks every Id value: only Police, FiremanTruck and Ambulance count as emergency
        // vehicles.
        foreach (TrafficVehicleInfo.Id id in System.Enum.GetValues(typeof(TrafficVehicleInfo.Id)))
        {
            type.VehicleInfo = id;
            bool emergency = id == TrafficVehicleInfo.Id.Police || id == TrafficVehicleInfo.Id.FiremanTruck || id == TrafficVehicleInfo.Id.Ambulance;
            Assert.Equal(emergency, type.IsEmergencyVehicle());
        }

        // Registers the three police prefabs under "<name>.prefab". Only the model carries a
        // Creator, so the mode check below comes from the graphics piece.
        foreach (var name in new[] { "TrafficPoliceRoot", "TrafficPolicePhysics", "TrafficPoliceModel" })
        {
            var prefab = new GameObject(name);
            if (name == "TrafficPoliceModel") prefab.AddComponent<Creator>();
            Resources.Register(name + ".prefab", prefab);
        }
        var pieces = new TrafficVehiclePieceCollection
        {
            id = TrafficVehicleInfo.Id.Police,
            rootPrefab = new VehiclePiece { name = "root", entityName = "TrafficPoliceRoot" },
            physicsPrefab = new VehiclePiece { name = "physics", entityName = "TrafficPolicePhysics" },
            model3DPrefab = new VehiclePiece { name = "model3D", entityName = "TrafficPoliceModel" }
        };
        var factory = new Factory(sim.Container, pieces);
        BaseTrafficVehicleFactory loaded = null;
        // The factory's Setup reports the factory itself through the callback before any frame
        // runs, and it is ready at once.
        factory.Setup(sim.Resolve<IGameObjectCreationService>(), f => loaded = f);
        Assert.Same(factory, loaded);
        Assert.True(factory.IsReady());

        TrafficVehiclePieceCollection piecesLoaded = null;
        // The collection's callback is only checked after two frames, so its loading is allowed to
        // finish over later frames.
        pieces.Setup(sim.Resolve<IGameObjectCreationService>(), p => piecesLoaded = p);
        EngineHost.RunFrames(2);
        Assert.Same(pieces, piecesLoaded);
        Assert.NotNull(factory.InstantiateRoot());
        Assert.NotNull(factory.InstantiatePhysics());
        // Instantiating graphics initializes the model's descriptor creators in Simulation mode.
        var model = factory.InstantiateGraphics();
        Assert.Equal(Mode.Simulation, model.GetComponent<Creator>().initializedFor);
    }
}
