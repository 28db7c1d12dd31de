using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// Makes the passengers: loads the passenger models named by the service into a pool, composes
    /// one prop passenger from each model, and hands them out (on their own, or under a passenger
    /// logic for the ones that board).
    /// </summary>
    public class PassengerFactory
    {
        public event Action OnPoolCreated;

        private readonly IGameObjectCreationService _gameObjectCreationService;
        private readonly IBundleService _bundleService;
        private readonly PassengerFactoryService _service;
        private readonly GameObject _commonLogic;
        private readonly GameObject _handicappedLogic;
        private readonly List<GameObject> _models = new List<GameObject>();
        private readonly List<PassengerDescriptor> _passengers = new List<PassengerDescriptor>();

        public PassengerFactory(IGameObjectCreationService gameObjectCreationService, IBundleService bundleService,
            PassengerFactoryService service, GameObject commonLogic, GameObject handicappedLogic)
        {
            _gameObjectCreationService = gameObjectCreationService;
            _bundleService = bundleService;
            _service = service;
            _commonLogic = commonLogic;
            _handicappedLogic = handicappedLogic;
        }

        /// <summary>
        /// Loads every passenger model; OnPoolCreated is raised when the last one has answered.
        /// </summary>
        public void Setup()
        {
            List<string> names = _service.GetPassengers();
            int pending = names.Count;
            if (pending == 0) OnPoolCreated?.Invoke();
            foreach (string name in names)
                _gameObjectCreationService.GetEntity(name, model =>
                {
                    if (model != null) _models.Add(model);
                    else Debug.LogError("Passenger model [" + name + "] not found");
                    if (--pending == 0) OnPoolCreated?.Invoke();
                });
        }

        /// <summary>
        /// One prop passenger per model, kept inactive until it is asked for.
        /// </summary>
        public void CreateCompositions()
        {
            foreach (GameObject model in _models)
            {
                GameObject passenger = _gameObjectCreationService.Create(model);
                passenger.SetActive(false);
                _passengers.Add(passenger.GetComponent<PassengerDescriptor>() ?? passenger.AddComponent<PassengerDescriptor>());
            }
        }

        /// <summary>
        /// A free prop passenger, activated; a handicapped one gets the wheelchair. Null when all
        /// are out.
        /// </summary>
        public PassengerDescriptor Create(PassengerType type)
        {
            PassengerDescriptor passenger = _passengers.FirstOrDefault(p => !p.gameObject.activeSelf);
            if (passenger == null) return null;
            passenger.gameObject.SetActive(true);
            if (type == PassengerType.Handicapped && _service.GetWheelchair() != null)
                UnityEngine.Object.Instantiate(_service.GetWheelchair(), passenger.transform).name = _service.GetWheelchair().name;
            return passenger;
        }

        /// <summary>
        /// Takes the prop passenger back into the pool, without its wheelchair.
        /// </summary>
        public void Destroy(PassengerDescriptor passenger)
        {
            if (passenger == null) return;
            GameObject wheelchair = _service.GetWheelchair();
            if (wheelchair != null)
                foreach (Transform child in passenger.transform.Cast<Transform>().ToList())
                    if (child.name == wheelchair.name) UnityEngine.Object.Destroy(child.gameObject);
            passenger.transform.SetParent(null, false);
            passenger.gameObject.SetActive(false);
        }

        public List<PassengerDescriptor> GetAllPassengers()
        {
            return _passengers;
        }

        /// <summary>
        /// A passenger that moves: the logic of its type with a prop passenger under it.
        /// </summary>
        public IPassenger CreateDynamicPassenger(PassengerType type)
        {
            PassengerDescriptor body = Create(type);
            if (body == null) return null;
            GameObject logic = _gameObjectCreationService.Create(type == PassengerType.Handicapped ? _handicappedLogic : _commonLogic);
            logic.SetActive(true);
            body.transform.SetParent(logic.transform, false);
            return logic.GetComponent<Passenger>();
        }

        public void ReleasePassenger(IPassenger passenger)
        {
            Passenger logic = (Passenger)passenger;
            logic.ReleasePlace();
            Destroy(logic.GetComponentInChildren<PassengerDescriptor>(true));
            _gameObjectCreationService.Release(logic.gameObject);
        }
    }
}
