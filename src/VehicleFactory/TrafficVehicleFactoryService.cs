using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleFactory
{
    /// <summary>
    /// Builds traffic vehicles from the piece collections it holds, one collection per vehicle id.
    /// </summary>
    public class TrafficVehicleFactoryService : MonoService, ITrafficVehicleFactoryService
    {
        [SerializeField] private List<TrafficVehiclePieceCollection> _vehicles = new List<TrafficVehiclePieceCollection>();

        [Inject] private IGameObjectCreationService _gameObjectCreationService;
        [Inject] private DiContainer _container;
        [Inject] private IConfiguration _configuration;

        private TrafficVehicleFactory _factory;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public List<TrafficVehiclePieceCollection> Vehicles => _vehicles;

        /// <summary>
        /// A vehicle whose id has no piece collection is never built: the error is logged and the
        /// callback is not called.
        /// </summary>
        public void Create(TrafficVehicleInfo.Id id, Action<GameObject> onVehicleCreated)
        {
            var pieces = _vehicles.FirstOrDefault(vehicle => vehicle.Id == id);
            if (pieces == null)
            {
                Debug.LogError("TrafficVehicleFactoryService: no pieces for traffic vehicle " + id);
                return;
            }
            if (_factory == null) _factory = new TrafficVehicleFactory(_gameObjectCreationService, _container, _configuration);
            _factory.Create(pieces, onVehicleCreated);
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
        }
    }
}
