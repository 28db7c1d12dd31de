/*
 * Unity scene service that builds a PassengerFactory from two serialized passenger logic prefabs
 * and forwards passenger creation, release and destruction to it. Readiness comes in two steps:
 * InitializeInScene sets IsServiceReady at once, but OnServiceReady fires only after the factory
 * reports its pool created and its compositions are built. It also exposes the serialized
 * passenger names, filtered by the configured country, and a wheelchair object.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.FrameRateService;
using TellaDor.Services.Passengers;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

namespace TellaDor.Services
{
    public class PassengerFactoryService : MonoService, IPassengerFactoryService
    {
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        public PassengerFactory _passengerFactory { get; private set; }
        public PassengerFactory PassengerFactory
        {
            get { return _passengerFactory; }
        }

        /// <summary>
        /// FormerlySerializedAs lets values saved under the old field name load into this field.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("passengerLogic")]
        private Passenger commonLogic;
        [SerializeField]
        private Passenger handicappedLogic;

        [SerializeField]
        public List<string> _passengerNames;
        [SerializeField]
        public GameObject _wheelChair;
        
        [Inject] private IGameObjectCreationService _gameObjectCreationService;
        [Inject] private IBundleService _bundleService;
        [Inject] private IConfiguration _configuration;
        
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // The pool handler is attached before Setup, so it still catches the pool-created
            // event if Setup raises it synchronously.
            _passengerFactory = new PassengerFactory(_gameObjectCreationService, _bundleService, this, commonLogic.gameObject, handicappedLogic.gameObject);
            _passengerFactory.OnPoolCreated += _passengerFactory_OnPoolCreated;
            _passengerFactory.Setup();
            // OnServiceReady is raised later, from the pool-created callback.
            IsServiceReady = true;
        }

        private void _passengerFactory_OnPoolCreated()
        {
            _passengerFactory.CreateCompositions();
            if (OnServiceReady.IsNotNull())
            {
                OnServiceReady(this);    
            }
        }
        
        public PassengerDescriptor AcquirePropPassenger(PassengerType type)
        {
            return _passengerFactory.Create(type);
        }

        public void DestroyPassenger(PassengerDescriptor passenger)
        {
            _passengerFactory.Destroy(passenger);
        }

        public List<string> GetPassengers()
        {
            string country;
            // The list is narrowed to names containing Male, as a new list, only when
            // Configuration_Country equals "BH"; otherwise, or when the key is absent, the
            // serialized list itself is returned.
            if (_configuration.TryGetValue("Configuration_Country", out country))
            {
                if(country.Equals("BH"))
                    return _passengerNames.FindAll(x => x.Contains("Male"));
                return _passengerNames;
            }
            else
            {
                return _passengerNames;
            }
        }

        public List<PassengerDescriptor> GetAllPassengers()
        {
            return _passengerFactory.GetAllPassengers();
        }

        public GameObject GetWheelchair()
        {
            return _wheelChair;
        }

        public IPassenger AcquirePassenger(PassengerType type)
        {
            return _passengerFactory.CreateDynamicPassenger(type);
        }

        public void ReleasePassenger(IPassenger passenger)
        {
            _passengerFactory.ReleasePassenger(passenger);
        }
        
        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
            // Only readiness is reset; the factory and its pool remain.
            IsServiceReady = false;
        }
    }
}
