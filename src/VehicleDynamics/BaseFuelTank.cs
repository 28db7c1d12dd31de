/*
 * Simulates a vehicle fuel tank once per physics step. It turns a raw vehicle fuel rate into grams
 * per second, liters for the step and liters per hour, then drains the tank by that amount. It
 * passes the new fill level back to the vehicle and derives instantaneous and mean consumption,
 * CO2 figures and remaining range. Subclasses supply every vehicle reading through the abstract
 * hooks. Work starts only in simulation mode, and only after the orchestrator has called
 * InitializeInScene. The OnReserve event comes from an edge detector watching IsReserve.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;

namespace VehicleDynamics
{
    public abstract class BaseFuelTank : MonoBehaviour, IFuelTank, IInitializeInScene
    {
        [SerializeField] private Fuel fuel;
        [SerializeField] private float fineRate;
        [SerializeField] private float reserveRate;

        /// <summary>
        /// Multiplied by the fuel's air-fuel ratio to form the divisor of the raw vehicle rate in
        /// CalculateFuelRate; for example, 3.6 × 14.7 = 52.92.
        /// </summary>
        [SerializeField] private float consumptionCorrectionFactor = 3.6f;
        private float fuelRate = 0;     // consumption in grams per second
        private float consumptionInLitersPerHour = 0;
        private float deltaConsumptionInLiters = 0;
        private float accumulatedConsumptionInLiters = 0;
        private float consumption = 0;      // measured in liters per 100 Km
        private float consumptionInKmPerLiter = 0;
        /// <summary>
        /// Each TinyMean gets one sample per active physics step, zeros included, so low-speed
        /// steps also feed the km/L mean.
        /// </summary>
        private TinyMean meanConsumptionInKmPerLiter = new TinyMean();
        private TinyMean meanConsumptionLitersPerHour = new TinyMean();
        [SerializeField] private float capacity = 0;    // measured in liters
        [SerializeField] private float quantity = 0;    // measured in liters
        [SerializeField] private float fillRate = 1;    // Between 0 and 1
        /// <summary>
        /// Range in km, computed as quantity × 100 / MeanConsumption; it keeps its last value while
        /// the instantaneous speed is too low.
        /// </summary>
        private float range = 0; // range with the current fuel
        private float emissionsCo2 = 0;
        private float accumulateEmissionsCo2InKg = 0;
        private float emissionsCo2InGramsPerKm = 0;                   // measured in grams/Km
        private TinyMean meanEmissionsCo2InGramsPerKm = new TinyMean();
        private TinyMean meanSpeed = new TinyMean();
        /// <summary>
        /// Overwritten by GetMinSpeed in InitializeInScene; compared against the absolute speed
        /// from GetVehicleSpeed.
        /// </summary>
        private float minSpeed = 3;
        public float FuelRate { get { return fuelRate; } }
        public bool SufficientSpeed { get { return sufficientSpeed; } }
        public bool SufficientMeanSpeed { get { return sufficientMeanSpeed; } }
        public float Consumption { get { return consumption; } }
        public float ConsumptionInKmPerLiter { get { return consumptionInKmPerLiter; } }
        public float ConsumptionInLitersPerHour { get { return consumptionInLitersPerHour; } }
        public float DeltaConsumption { get { return deltaConsumptionInLiters; } }
        public float AccumulatedConsumption { get { return accumulatedConsumptionInLiters; } }
        public float EmissionsCo2 { get { return emissionsCo2; } }
        public float AccumulateEmissionsCo2InKg { get { return accumulateEmissionsCo2InKg; } }
        /// <summary>
        /// Unlike the other Mean properties, this one is trip-based: it comes from distance and
        /// accumulated liters in CalculateMeanConsumption, not from a TinyMean.
        /// </summary>
        public float MeanConsumption { get { return meanConsumptionL100km; } }
        public float MeanConsumptionInKmPerLiter { get { return meanConsumptionInKmPerLiter.Mean; } }
        public float MeanConsumptionLitersPerHour { get { return meanConsumptionLitersPerHour.Mean; } }
        public float EmissionsInGramsPerKm { get { return emissionsCo2InGramsPerKm; } }
        public float MeanEmissionsInGramsPerKm { get { return meanEmissionsCo2InGramsPerKm.Mean; } }
        public float Capacity { get { return capacity; } }
        public float Quantity { get { return quantity; } }
        public float FillRate { get { return fillRate; } }
        public float Range { get { return range; } }

        public event Action OnReserve;

        protected abstract void Init();

        protected abstract float GetFuelRateFromVehicle();

        protected abstract void SetFuelFlowToVehicle();

        protected abstract float GetVehicleSpeed();

        protected abstract float GetVehicleSpeedInKmPerHour();

        protected abstract float GetFuelRateFromVehicleL100km();

        protected abstract float GetMinSpeed();

        protected abstract bool IsVehicleOn();

        /// <summary>
        /// The default reads the data bus. The unboxing cast needs the stored value to be a boxed
        /// float; subclasses can override to get distance elsewhere.
        /// </summary>
        protected virtual float GetDistanceTraveledInkm() {
            return (float)_dataBusService.Read(DataBusKey.DistanceTraveled).Value;
        }

        /// <summary>
        /// Created in InitializeInScene; it stays null if that never runs, which OnDestroy allows
        /// for.
        /// </summary>
        private FilteredSignalEdge OnReserveDetector;
        
        private bool sufficientSpeed;
        private bool sufficientMeanSpeed;
        private float speed;
        private float meanConsumptionL100km;
        private float distanceTraveledInKm;
        private float consumptionkmL;


        /// <summary>
        /// Set only at the end of InitializeInScene; until then FixedUpdate does nothing.
        /// </summary>
        private bool _initializaed;
        private IDataBusService _dataBusService;
        
        [Inject]
        private void Resolve(IOrchestrator orchestrator, IDataBusService dataBusService, TellaDor.SimulatorModes.ISimulatorModes simModes)
        {
            // Outside simulation mode the component is disabled and never subscribes, so it never
            // initializes and never runs its update.
            if (!simModes.IsSimulationMode()) {
                this.enabled = false;
                return;

            }
            _dataBusService = dataBusService;
            SubscribeToFlow(orchestrator);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        public void InitializeInScene()
        {
            OnReserveDetector = new FilteredSignalEdge(IsReserve, 0.1f, 0.1f);
            OnReserveDetector.OnHigh += FireOnReserve;
            minSpeed = GetMinSpeed();
            // A positive minimum speed keeps the sufficient-speed checks meaningful.
            Assert.IsTrue(minSpeed > 0, "Min Speed must be greater than 0");
            Init();
            _initializaed = true;
        }

        private void FixedUpdate()
        {
            // Ignition off freezes every figure, including the accumulated totals and the range.
            if (!_initializaed || !IsVehicleOn())
                return;

            // The order matters: emissions and quantity both use this step's
            // deltaConsumptionInLiters, and the engine receives the fill rate only after the
            // drain.
            CalculateFuelRate();
            CalculateEmissions();
            CalculateQuantity();
            SetFuelFlowToVehicle();

            // Speed figures must exist before CalculateMeans samples them. Range uses
            // MeanConsumption from the previous step, because CalculateMeanConsumption runs later.
            CalculateMeasuresRelatedToSpeed();
            CalculateMeans();
            CalculateMeasuresRelatedToMeanSpeed();
            CalculateAccumulates();

            // Runs after CalculateAccumulates, so this step's liters are already in the total.
            CalculateMeanConsumption();

            OnReserveDetector.Update();
        }

        private void CalculateMeanConsumption() {
            distanceTraveledInKm = GetDistanceTraveledInkm();

            //round val
            distanceTraveledInKm = Mathf.Round(distanceTraveledInKm * 100) / 100.0f;

            // After rounding to hundredths (12.3456 → 12.35), any distance under 0.005 km counts
            // as zero and reports 0.
            if (distanceTraveledInKm > 0)
            {
                // For example, 12.35 km over 0.988 L gives 12.5 km/L, which becomes 100 / 12.5 = 8
                // L/100km.
                consumptionkmL = distanceTraveledInKm / accumulatedConsumptionInLiters;
                meanConsumptionL100km = 100 / consumptionkmL;
            }
            else
                meanConsumptionL100km = 0;
        }
        
        public void SetFull()
        {
            SetFillRate(1);
        }

        public void SetEmpty()
        {
            SetFillRate(0);
        }

        /// <summary>
        /// Rates outside 0–1 are clamped by SetQuantity; for example, 1.5 on a 60 L tank gives 60 L
        /// and a fill rate of 1.
        /// </summary>
        public void SetFillRate(float rate)
        {
            SetQuantity(capacity * rate);
        }

        private void SetQuantity(float newQuantity)
        {
            // Clamping keeps quantity in [0, capacity], so the drain can never go below empty.
            quantity = Mathf.Clamp(newQuantity, 0, capacity);
            fillRate = quantity / capacity;
        }

        public bool IsFull()
        {
            return Mathf.Approximately(fillRate, 1);
        }

        public bool IsEmpty()
        {
            return Mathf.Approximately(fillRate, 0);
        }

        public bool IsFine()
        {
            return fillRate > fineRate;
        }

        public bool IsReserve()
        {
            return fillRate < reserveRate;
        }

        /// <summary>
        /// Both bounds are strict, so a fill rate exactly equal to fineRate or reserveRate counts
        /// as medium; for example, with fineRate 0.5, a fill of 0.5 is medium.
        /// </summary>
        public bool IsMedium()
        {
            return !IsFine() && !IsReserve();
        }

        private void FireOnReserve()
        {
            // Runs from the detector's OnHigh. OnReserve is raised only when HighPulse is also set
            // and there are subscribers.
            if (OnReserveDetector.HighPulse && OnReserve != null)
                OnReserve();
        }

        private void OnDestroy()
        {
            if (OnReserveDetector != null)
                OnReserveDetector.OnHigh -= FireOnReserve;
        }

        /// <summary>
        /// Grams per meter times 100 / density gives L/100km. For example, 1 g/s at 20 m/s with
        /// density 0.74 gives 100 / 14.8 ≈ 6.76.
        /// </summary>
        public static float ConvertGramsPerSecondsToLitersPer100Km(float gramsPerSeconds, float speedInMeterPerSeconds, float densityInKgPerLiter)
        {
            return gramsPerSeconds * 100 / (densityInKgPerLiter * speedInMeterPerSeconds);
        }

        public static float ConvertGramsPerSecondsToLitersPerHour(float gramsPerSeconds, float densityInKgPerLiter)
        {
            // Uses 3600 s/h ÷ 1000 g/kg = 3.6; for example, 0.945 g/s at density 0.74 gives about
            // 4.6 L/h.
            return gramsPerSeconds * 3.6f / densityInKgPerLiter;
        }

        public static float ConvertGramsToLiters(float grams, float densityInKgPerLiter)
        {
            return grams / (1000 * densityInKgPerLiter);
        }

        private float ConvertLitersPerHourToKmPerLiter(float consumptionInLitersPerHour, float speed)
        {
            // Dividing km/h by L/h gives km/L. A zero L/h with nonzero speed gives infinity, which
            // is reported as 0.
            float kmPerLiter = speed / consumptionInLitersPerHour;
            return float.IsInfinity(kmPerLiter) ? 0 : kmPerLiter;
        }

        private void CalculateFuelRate()
        {
            // Example: a raw rate of 50 with factor 3.6 and air-fuel ratio 14.7 gives 50 / 52.92 ≈
            // 0.945 g/s. Negative results are clamped to zero, so the tank never refills.
            fuelRate = GetFuelRateFromVehicle();
            fuelRate /= consumptionCorrectionFactor * fuel.AirFuelRatio;
            fuelRate = Mathf.Max(0, fuelRate);

            // calculate consumption
            deltaConsumptionInLiters = ConvertGramsToLiters(fuelRate * Time.fixedDeltaTime, fuel.Density);
            // The step's liters use the fixed timestep; for example, 0.945 g/s × 0.02 s / 740 ≈
            // 0.0000255 L.
            consumptionInLitersPerHour = ConvertGramsPerSecondsToLitersPerHour(fuelRate, fuel.Density);
        }

        private void CalculateEmissions()
        {
            // The step's liters times fuel.Co2, scaled by 1000; CalculateAccumulates divides by
            // 1000 again when adding to the kg total.
            emissionsCo2 = deltaConsumptionInLiters * fuel.Co2 * 1000;
        }

        private void CalculateQuantity()
        {
            SetQuantity(quantity - deltaConsumptionInLiters);
        }

        private void CalculateMeasuresRelatedToSpeed()
        {
            speed = GetVehicleSpeed();
            speed = Mathf.Abs(speed);

            // km/L is reported only above the minimum speed, so a standing vehicle reads 0 instead
            // of a huge value.
            sufficientSpeed = speed > minSpeed;
            consumption = Mathf.Abs(GetFuelRateFromVehicleL100km());
            consumptionInKmPerLiter = sufficientSpeed ? ConvertLitersPerHourToKmPerLiter(consumptionInLitersPerHour, Mathf.Abs(GetVehicleSpeedInKmPerHour())) : 0;
            // Multiplying L/100km by Co2 and then by 10 equals (L/km) × Co2 × 1000, the same
            // scaling CalculateEmissions uses.
            emissionsCo2InGramsPerKm = consumption * fuel.Co2;
            emissionsCo2InGramsPerKm *= 10;
        }

        private void CalculateMeans()
        {
            meanSpeed.Add(speed);
            meanConsumptionInKmPerLiter.Add(consumptionInKmPerLiter);
            meanConsumptionLitersPerHour.Add(ConsumptionInLitersPerHour);
            meanEmissionsCo2InGramsPerKm.Add(emissionsCo2InGramsPerKm);
        }

        private void CalculateMeasuresRelatedToMeanSpeed()
        {
            // The mean-speed flag only feeds the SufficientMeanSpeed property. Range is gated on
            // instantaneous speed.
            sufficientMeanSpeed = meanSpeed.Mean > minSpeed;
            if (sufficientSpeed)
            {
                range = quantity / MeanConsumption;
                // For example, 40 L at 8 L/100km gives 40 / 8 × 100 = 500 km.
                range *= 100.0f;
            }
        }

        private void CalculateAccumulates()
        {
            accumulateEmissionsCo2InKg += emissionsCo2 / 1000;
            accumulatedConsumptionInLiters += deltaConsumptionInLiters;
        }
    }
}
