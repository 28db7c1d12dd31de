/*
 * Detects when a vehicle's wheels stand on ground that the scenery configuration does not allow
 * and raises events when the number of such wheels changes. Zenject injects the list of allowed
 * physic materials, SetVehicle builds one state per wheel, and after that every Update compares
 * each wheel's ground material against the list. WheelsStateList is indexed the same way as the
 * vehicle's wheel states, so the wheel count must not change after SetVehicle.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using TellaDor.Configuration;
using UnityEngine;
using TellaDor.Services;
using VehicleDynamics.Components;
using Zenject;
using Object = System.Object;

namespace VehicleDynamics
{
    public class OffroadController : MonoBehaviour, IVehicleReliant, IOffroad
    {
        public class OffroadWheelState
        {
            public string Name;
            public bool Allowed;
            public PhysicMaterial PhysicMaterial;

            public OffroadWheelState(string name)
            {
                Name = name;
            }
        }

        public bool IsOffroad { get; private set; }

        private IVehicle query;
        private PhysicMaterial[] _allowedSceneMaterials;
        private bool _initialized;

        /// <summary>
        /// Public per-wheel record of the last ground material and whether it was allowed, kept in
        /// wheel order.
        /// </summary>
        public OffroadWheelState[] WheelsStateList;
        private int _numWheelsOffroad;
        private int _currentNumWheelsOffroad;
        public event Action<Int32> OnOffroad;
        public event Action OnOnroad;

        /// <summary>
        /// Called by Zenject; the allowed materials are read once, so later configuration changes
        /// are not picked up.
        /// </summary>
        [Inject]
        private void Resolve(IConfiguration configuration)
        {
            _allowedSceneMaterials = configuration.GetSetting<TellaDor.Services.SceneryService.BasicScenerySetting>().allowedGrounds;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            query = vehicle;

            var states = query.Wheels.WheelStates();
            WheelsStateList = new OffroadWheelState[states.Length];
            for (int i = 0; i < WheelsStateList.Length; i++)
            {
                WheelsStateList[i] = new OffroadWheelState(states[i].wheelColName);
            }

            _initialized = true;
        }

        void Update()
        {
            // Update does nothing until SetVehicle has built the wheel states.
            if (!_initialized) return;
            CheckOffroad();
        }

        private void OnDetectedChange()
        {
            if (IsOffroad)
                OnOffroad?.Invoke(_numWheelsOffroad);
            else
                OnOnroad?.Invoke();
        }

        private void CheckOffroad()
        {
            _currentNumWheelsOffroad = 0;

            var states = query.Wheels.WheelStates();
            for (int i = 0; i < states.Length; i++)
            {
                var wheelState = states[i];
                // A wheel with no ground material keeps its previous Allowed value, so an airborne
                // wheel counts as it did on its last contact, and as offroad if it has never
                // touched ground.
                if (wheelState.groundMaterial != null)
                {
                    WheelsStateList[i].Allowed = false;
                    foreach (var groundMat in _allowedSceneMaterials)
                    {
                        if (groundMat == wheelState.groundMaterial.physicMaterial)
                        {
                            WheelsStateList[i].Allowed = true;
                            break;
                        }
                    }
                }

                if (!WheelsStateList[i].Allowed)
                    _currentNumWheelsOffroad++;

                WheelsStateList[i].PhysicMaterial = wheelState.groundMaterial?.physicMaterial;
            }

            IsOffroad = _currentNumWheelsOffroad > 0;

            // Events fire on any change in the count, not just when IsOffroad flips: going from 1
            // to 2 offroad wheels raises OnOffroad(2) again, and going from 2 to 0 raises
            // OnOnroad; IsOffroad is set first so handlers see the new value.
            if (_numWheelsOffroad != _currentNumWheelsOffroad)
            {
                _numWheelsOffroad = _currentNumWheelsOffroad;
                OnDetectedChange();
            }
        }
    }
}
