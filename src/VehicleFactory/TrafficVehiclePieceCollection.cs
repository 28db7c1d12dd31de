using System;
using TellaDor.Services;

namespace VehicleFactory
{
    /// <summary>
    /// A traffic vehicle's pieces (root, physics, model) and its catalogue id; Setup loads them
    /// and hands the collection back once all are in.
    /// </summary>
    [Serializable]
    public class TrafficVehiclePieceCollection
    {
        public TrafficVehicleInfo.Id id;
        public VehiclePiece rootPrefab;
        public VehiclePiece physicsPrefab;
        public VehiclePiece model3DPrefab;

        public TrafficVehicleInfo.Id Id => id;
        public VehiclePiece RootPrefab => rootPrefab;
        public VehiclePiece PhysicsPrefab => physicsPrefab;
        public VehiclePiece Model3DPrefab => model3DPrefab;

        public void Setup(IGameObjectCreationService gameObjectCreationService, Action<TrafficVehiclePieceCollection> onLoaded)
        {
            int pending = 3;
            Action loaded = () => { if (--pending == 0) onLoaded(this); };
            rootPrefab.Load(gameObjectCreationService, loaded);
            physicsPrefab.Load(gameObjectCreationService, loaded);
            model3DPrefab.Load(gameObjectCreationService, loaded);
        }
    }
}
