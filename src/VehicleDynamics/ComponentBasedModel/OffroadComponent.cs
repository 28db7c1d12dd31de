/*
 * Counts how many of the vehicle's wheels stand on a physic material that is not in the configured
 * list of allowed scene grounds, and raises events when that count changes. The allowed list comes
 * from configuration at injection, and InjectDependencies builds one state entry per wheel. Each
 * update recomputes whether each wheel is allowed and the resulting off-road count. OnOffroad
 * passes the new count whenever it changes to a nonzero value, and OnOnroad fires when it drops to
 * zero.
 */
using System;
using UnityEngine;
using VehicleDynamics.Components;
using VehiclePhysics;
using Zenject;
using Object = UnityEngine.Object;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// Vehicle component, detect if any vehicle wheel's is INSIDE off-road terrain.
    /// </summary>
    public class OffroadComponent : BaseVehicleComponent, IOffroad
    {
        #region Fields
        public event Action<int> OnOffroad;
        public event Action OnOnroad;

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

        /// <summary>
        /// Indexed in the same order as the vehicle's wheel states, so CheckOffroad relies on the
        /// wheel count staying as it was when InjectDependencies ran.
        /// </summary>
        public OffroadController.OffroadWheelState[] WheelsStateList;
        /// <summary>
        /// _numWheelsOffroad holds the count last reported through the events;
        /// _currentNumWheelsOffroad holds the count from the latest check.
        /// </summary>
        private int _numWheelsOffroad;
        private int _currentNumWheelsOffroad;

        private IVehicle _vehicle;
        private PhysicMaterial[] _allowedSceneMaterials = null;

        private bool _initialized = false;

        #endregion

        #region Properties
        /// <summary>
        /// Return TRUE if any vehicle wheel is outside valid materials.
        /// </summary>
        public bool IsOffroad { get; private set; }
        #endregion

        #region MonoBehaviour Lifecycle

        [Inject]
        void Resolve(TellaDor.Configuration.IConfiguration configuration)
        {
            _allowedSceneMaterials = configuration.GetSetting<TellaDor.Services.SceneryService.BasicScenerySetting>()
                .allowedGrounds;
        }
        #endregion
        #region Component Lifecycle
        public override void InjectDependencies(IContainer container)
        {
            _vehicle = container.GetVehicleComponent<Vehicle>();

            // Initialize wheels information list
            IWheelState[] wheels = _vehicle.Wheels.WheelStates();
            WheelsStateList = new OffroadController.OffroadWheelState[wheels.Length];

            for (var i = 0; i < WheelsStateList.Length; i++)
            {
                WheelsStateList[i] = new OffroadController.OffroadWheelState(wheels[i].wheelColName);
            }

            _initialized = true;
        }

        public override void OnUpdate()
        {
            if (_initialized == false)
                return;

            CheckOffroad();
        }
        #endregion

        #region Methods
        private void OnDetectedChange()
        {
            if (IsOffroad)
                OnOffroad?.Invoke(_numWheelsOffroad);
            else
                OnOnroad?.Invoke();
        }

        /// <summary>
        /// Check if any wheel is inside an off-road terrain.
        /// </summary>
        private void CheckOffroad()
        {
            _currentNumWheelsOffroad = 0;
            var wheels = _vehicle.Wheels.WheelStates();

            for (var i = 0; i < wheels.Length; ++i)
            {
                IWheelState wheel = wheels[i];

                // A wheel with no ground material keeps its Allowed value from the previous check,
                // so it is counted as it was last seen. A freshly created entry starts as not
                // allowed.
                if (wheel.groundMaterial != null)
                {
                    WheelsStateList[i].Allowed = false;

                    // Materials are compared by reference, and the first match marks the wheel as
                    // allowed.
                    foreach (var material in _allowedSceneMaterials)
                    {
                        if (material == wheel.groundMaterial.physicMaterial)
                        {
                            WheelsStateList[i].Allowed = true;
                            break;
                        }
                    }
                }

                if (WheelsStateList[i].Allowed == false)
                    _currentNumWheelsOffroad++;

                WheelsStateList[i].PhysicMaterial = wheel.groundMaterial?.physicMaterial;
            }

            IsOffroad = _currentNumWheelsOffroad > 0;

            // Events fire only when the count changes: going from 1 to 2 off-road wheels raises
            // OnOffroad(2), while staying at 2 raises nothing, even though IsOffroad is refreshed
            // on every check.
            if (_numWheelsOffroad != _currentNumWheelsOffroad)
            {
                _numWheelsOffroad = _currentNumWheelsOffroad;
                OnDetectedChange();
            }
        }
        #endregion
    }
}
