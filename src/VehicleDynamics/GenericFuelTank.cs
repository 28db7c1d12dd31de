/*
 * Simulates a fuel tank each physics step. It reads the engine's fuel rate, converts it to liters
 * and CO2 using the configured fuel, drains the stored quantity, and sends a fuel ratio back so an
 * emptied tank stops the engine. From vehicle speed it derives consumption per distance and
 * emissions per kilometre, keeps running means while the engine works, estimates range from the
 * mean and totals consumption and emissions. Init must run before the first step, since it builds
 * the detector that raises OnReserve when the fill rate falls below the reserve threshold.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class GenericFuelTank : BaseVehicleComponent, IFuelTank {
        [SerializeField]
        private Fuel _fuel;

        [SerializeField]
        private readonly TinyMean _meanFuelRate = new TinyMean();

        private readonly TinyMean _meanConsumption = new TinyMean();
        private readonly TinyMean _meanConsumptionLitersPerHour = new TinyMean();

        [SerializeField]
        [Tooltip("Min speed to calculate fuel consumption values")]
        private float _minSpeed;

        [SerializeField]
        [Header("Input")]
        private float _capacity;

        [SerializeField]
        private float _quantity;

        [SerializeField]
        private float _fineRate;

        [SerializeField]
        private float _reserveRate;

        [SerializeField]
        [Header("Outputs")]
        private float _fillRate = 1.0f;

        private readonly TinyMean _meanEmissionsCo2InGramsPerKm = new TinyMean();
        private readonly TinyMean _meanSpeed = new TinyMean();
        private float _range;
        private FilteredSignalEdge _onReserveDetector;
        private float _speed;
        private IEngine _engine;
        private IVehicleRigidbody _vehicleRigidbody;
        private IIgnitionController _ignition;

        public event Action OnReserve;

        [field: SerializeField]
        public float FuelRate { get; private set; }

        public bool SufficientSpeed { get; private set; }

        public bool SufficientMeanSpeed { get; private set; }

        [field: SerializeField]
        public float Consumption { get; private set; }

        public float ConsumptionInKmPerLiter { get; }

        public float ConsumptionInLitersPerHour { get; private set; }

        public float MeanConsumption => _meanConsumption.Mean;
        public float MeanConsumptionInKmPerLiter { get; }
        public float MeanConsumptionLitersPerHour => _meanConsumptionLitersPerHour.Mean;

        public float DeltaConsumption { get; private set; }

        public float AccumulatedConsumption { get; private set; }

        [field: SerializeField]
        public float EmissionsCo2 { get; private set; }

        public float EmissionsInGramsPerKm { get; private set; }

        public float AccumulateEmissionsCo2InKg { get; private set; }

        public float MeanEmissionsInGramsPerKm => _meanEmissionsCo2InGramsPerKm.Mean;

        public float Capacity => _capacity;
        public float Quantity => _quantity;

        public float FillRate => _fillRate;

        public float Range => _range;

        public override void Init() {
            // The detector polls IsReserve on each Update call made at the end of OnFixedUpdate.
            _onReserveDetector = new FilteredSignalEdge(IsReserve, 0.1f, 0.1f);
            _onReserveDetector.OnHigh += FireOnReserve;
            Assert.IsTrue(_minSpeed > 0f, "Min Speed must be greater than 0");
        }


        public override void InjectDependencies(IContainer container) {
            _engine = container.GetVehicleComponent<IEngine>();
            _vehicleRigidbody = container.GetVehicleComponent<IVehicleRigidbody>();
            _ignition = container.GetVehicleComponent<IIgnitionController>();
        }


        /// <summary>
        /// Order matters. DeltaConsumption from CalculateFuelRate feeds emissions, quantity and
        /// totals, and the fuel ratio is set after draining so an emptied tank cuts fuel in the
        /// same step. Speed-based values must exist before the means add them, range uses the
        /// updated means, and the reserve check sees the new fill rate.
        /// </summary>
        public override void OnFixedUpdate() {
            CalculateFuelRate();
            CalculateEmissions();
            CalculateQuantity();
            SetFuelFlowToVehicle();
            CalculateMeasuresRelatedToSpeed();
            CalculateMeans();
            CalculateMeasuresRelatedToMeanSpeed();
            CalculateAccumulates();
            _onReserveDetector.Update();
        }

        [SerializeField]
        private float GetFuelRateFromVehicle() {
            return _engine.GetEngineFuelRate();
        }

        private void SetFuelFlowToVehicle() {
            // A fill rate at or below 1% of capacity sends ratio 0; anything above sends 1, with
            // nothing in between.
            var ratio = FillRate <= 0.01f ? 0 : 1;
            _engine.SetFuelRatio(ratio);
        }

        private float GetVehicleSpeed() {
            return _vehicleRigidbody.SpeedInMeterPerSecond();
        }

        private float GetMinSpeed() {
            return _minSpeed;
        }

        private bool IsVehicleOn() {
            return _engine.IsWorking();
        }

        /// <summary>
        /// Fuel rate is in grams per second and is clamped at zero so a negative engine value never
        /// refills the tank. DeltaConsumption is the liters burned during this physics step's
        /// fixed delta time.
        /// </summary>
        private void CalculateFuelRate() {
            FuelRate = GetFuelRateFromVehicle();
            FuelRate = Mathf.Max(0, FuelRate);
            DeltaConsumption = BaseFuelTank.ConvertGramsToLiters(FuelRate * Time.fixedDeltaTime, _fuel.Density);
            ConsumptionInLitersPerHour =
                    BaseFuelTank.ConvertGramsPerSecondsToLitersPerHour(FuelRate, _fuel.Density);
        }

        private void CalculateEmissions() {
            // Scales this step's liters by the fuel's CO2 factor times 1000. CalculateAccumulates
            // divides by 1000 again when it adds to AccumulateEmissionsCo2InKg.
            EmissionsCo2 = DeltaConsumption * _fuel.Co2 * 1000;
        }

        private void CalculateQuantity() {
            SetQuantity(_quantity - DeltaConsumption);
        }

        private void CalculateMeasuresRelatedToSpeed() {
            _speed = GetVehicleSpeed();
            _speed = Mathf.Abs(_speed);
            SufficientSpeed = _speed >= _minSpeed;
            var speedInKilometresForHour = _speed * 3.6f;
            if (SufficientSpeed) {
                // Liters per hour divided by km/h, times 100, gives liters per 100 km; for
                // example, 6 L/h at 16.67 m/s (60 km/h) gives 10. Below _minSpeed both values keep
                // their last results. Because Init asserts _minSpeed is above 0, the divisor is
                // never zero here.
                Consumption = ConsumptionInLitersPerHour / speedInKilometresForHour * 100;
                // Liters per 100 km times the factor times 10 equals liters per km times the
                // factor times 1000, the same scaling as EmissionsCo2 but per kilometre.
                EmissionsInGramsPerKm = Consumption * _fuel.Co2 * 10;
            }
        }

        private void CalculateMeans() {
            // Means sample only while the engine works, so engine-off steps with zero rate do not
            // pull them down. The per-distance means also require sufficient speed.
            if (!IsVehicleOn()) return;

            _meanSpeed.Add(_speed);
            _meanFuelRate.Add(FuelRate);
            _meanConsumptionLitersPerHour.Add(ConsumptionInLitersPerHour);

            if (SufficientSpeed) {
                _meanConsumption.Add(Consumption);
                _meanEmissionsCo2InGramsPerKm.Add(EmissionsInGramsPerKm);
            }
        }

        private void CalculateMeasuresRelatedToMeanSpeed() {
            SufficientMeanSpeed = _meanSpeed.Mean > _minSpeed;
            // Liters left divided by the mean liters per 100 km, times 100, gives kilometres; for
            // example, 20 L at a mean of 8 gives 250.
            _range = _quantity / MeanConsumption * 100;
        }


        private void CalculateAccumulates() {
            AccumulateEmissionsCo2InKg += EmissionsCo2 / 1000;
            AccumulatedConsumption += DeltaConsumption;
        }

        public void SetFull() {
            SetFillRate(1);
        }

        public void SetEmpty() {
            SetFillRate(0);
        }

        public void SetFillRate(float rate) {
            SetQuantity(_capacity * rate);
        }

        private void SetQuantity(float newQuantity) {
            // Clamping keeps the quantity within 0..capacity, so draining past empty stops at 0
            // and SetFillRate(1.5) fills only to capacity.
            _quantity = Mathf.Clamp(newQuantity, 0, _capacity);
            _fillRate = _quantity / _capacity;
        }

        public bool IsFull() {
            return Mathf.Approximately(_fillRate, 1);
        }

        public bool IsEmpty() {
            return Mathf.Approximately(_fillRate, 0);
        }

        public bool IsFine() {
            return _fillRate > _fineRate;
        }

        public bool IsReserve() {
            return _fillRate < _reserveRate;
        }

        public bool IsMedium() {
            // Medium covers fill rates from the reserve threshold up to and including the fine
            // threshold.
            return !IsFine() && !IsReserve();
        }

        private void FireOnReserve() {
            if (_onReserveDetector.HighPulse) OnReserve?.Invoke();
        }

        private void OnDestroy() {
            if (_onReserveDetector != null) _onReserveDetector.OnHigh -= FireOnReserve;
        }
    }
}
