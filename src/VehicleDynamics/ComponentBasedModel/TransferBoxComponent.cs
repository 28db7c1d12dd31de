/*
 * Models a transfer box whose selected ratio engages only after a delay, and only while the
 * vehicle is nearly stopped with the gearbox in neutral. SetGearsRatio records the requested ratio
 * and input type. Each fixed step checks speed, gearbox position and whether a different type is
 * pending, then starts a coroutine. The coroutine waits two to five seconds, applies the ratio to
 * the centre differential, raises OnTransferBoxEngaged and writes a neutral flag to vehicle input
 * channel 4. Disabling the component cancels any engagement still waiting.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics.Input;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
    public class TransferBoxComponent : BaseVehicleComponent, ITransferBox
    {
        #region fields

        [SerializeField] protected TransferBoxInput.InputType _currentInputType;
        [SerializeField] protected TransferBoxInput.InputType _currentEngagedType;
        /// <summary>
        /// Any vehicle speed above this value blocks engagement.
        /// </summary>
        protected const float SpeedLimit = 0.8333f; // ~= 3 km/h

        #endregion

        #region properties

        public int TransferBoxInput { get; protected set; }
        public int TransferBoxEngaged { get; protected set; }

        #endregion

        #region protected fields

        protected float _gearsRatioInput;
        protected VehiclePhysics.VehicleBase _vehicleBase;
        protected VehiclePhysics.VPVehicleController _vehicleController;
        protected IGearbox _gearbox;

        #endregion

        #region events

        public event System.Action OnTransferBoxEngaged;

        #endregion

        #region methods

        public override void InjectDependencies(IContainer container)
        {
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            _vehicleController = (VehiclePhysics.VPVehicleController) _vehicleBase;
            _gearbox = container.GetVehicleComponent<IGearbox>();
        }

        public override void InitWithDependencies()
        {
            // The centre differential starts at a ratio of 1, whatever input type is serialized.
            _gearsRatioInput = 1f;
            _vehicleController.centerDifferential.gearRatio = _gearsRatioInput;
        }

        public void SetGearsRatio(float gearsRatio, TransferBoxInput.InputType inputType)
        {
            // Only records the request; nothing reaches the differential until EngageGearsRatio
            // runs.
            _gearsRatioInput = gearsRatio;
            _currentInputType = inputType;

            TransferBoxInput = (int) _currentInputType;
        }

        public override void OnFixedUpdate()
        {
            if (ObjectUtil.IsNull(_vehicleController) || _vehicleController.speed > SpeedLimit)
                return;

            if (ObjectUtil.IsNull(_gearbox) || _gearbox.GetAutomaticMode() != GearboxAutomaticGear.N)
                return;

            // There is nothing to do when the requested type is already engaged. _inEngageProcess
            // stops a second coroutine from starting while one is still waiting.
            if (_currentInputType == _currentEngagedType || _inEngageProcess)
                return;

            _inEngageProcess = true;
            StartCoroutine(EngageGearsRatio());
        }

        private IEnumerator EngageGearsRatio()
        {
            // The delay is random. If the request changes during the wait, the new one is applied,
            // because the stored input type and ratio are read after the wait.
            yield return new WaitForSeconds(Random.Range(2f, 5f));

            _currentEngagedType = _currentInputType;
            TransferBoxEngaged = (int) _currentEngagedType;
            OnTransferBoxEngaged?.Invoke();

            _inEngageProcess = false;

            _vehicleController.centerDifferential.gearRatio = _gearsRatioInput;
            // Input channel 4 receives 1 for NEUTRAL and 0 for every other type, both encoded with
            // the same factor of 10000.
            if (_currentEngagedType.Equals(VehicleDynamics.Input.TransferBoxInput.InputType.NEUTRAL))
            {
                var ecuvalue = Utils.Float2ODBII(1, 10000);
                _vehicleBase.data.Set(Channel.Input, 4, ecuvalue);
            }
            else
            {
                var ecuvalue = Utils.Float2ODBII(0, 10000);
                _vehicleBase.data.Set(Channel.Input, 4, ecuvalue);
            }
        }
        #endregion

        protected bool _inEngageProcess = false;

        /// <summary>
        /// Clearing the flag matters here: stopping the coroutine alone would leave
        /// _inEngageProcess true and block every later engagement.
        /// </summary>
        private void OnDisable()
        {
            StopAllCoroutines();
            _inEngageProcess = false;
        }
    }
}
