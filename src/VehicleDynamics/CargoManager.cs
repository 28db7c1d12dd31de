using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The cargo piece of a vehicle: its load, as a share of the capacity of the load space, and
    /// where the load sits in it. A machine with more than one load space (a backhoe loader's
    /// front and rear buckets) reconfigures it to the active one.
    /// </summary>
    public class CargoManager : MonoBehaviour, ICargo
    {
        /// <summary>
        /// A load space: where the cargo sits and how much it holds.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public Transform anchor;
            public float capacity;
        }

        public Settings settings = new Settings();

        /// <summary>
        /// Share of the capacity that is loaded, 0 to 1.
        /// </summary>
        public float LoadPercentage { get; private set; }

        public Cargo.LoadPosition LongitudinalPosition { get; private set; } = Cargo.LoadPosition.Middle;
        public Cargo.LoadPosition LateralPosition { get; private set; } = Cargo.LoadPosition.Middle;
        public Cargo.LoadPosition VerticalPosition { get; private set; } = Cargo.LoadPosition.Middle;
        public Cargo.ViscosityMode Viscosity { get; private set; }

        /// <summary>
        /// The load the space holds when full, in kg.
        /// </summary>
        public float Payload => settings.capacity;

        public event Action OnLoadChanged;

        public float FillLevel() => LoadPercentage;

        public void SetLoadPercentage(float percentage)
        {
            percentage = Mathf.Clamp01(percentage);
            if (percentage == LoadPercentage) return;
            LoadPercentage = percentage;
            OnLoadChanged?.Invoke();
        }

        public void IncreaseLoadPercentage(float increment) => SetLoadPercentage(LoadPercentage + increment);

        public void SetLongitudinalPosition(Cargo.LoadPosition position) => LongitudinalPosition = position;

        public void SetLateralPosition(Cargo.LoadPosition position) => LateralPosition = position;

        public void SetVerticalPosition(Cargo.LoadPosition position) => VerticalPosition = position;

        /// <summary>
        /// Moves the cargo to another load space.
        /// </summary>
        public void Reconfigure(Settings newSettings)
        {
            settings = newSettings;
            if (newSettings.anchor != null) transform.SetParent(newSettings.anchor, false);
        }

        /// <summary>
        /// Drops the whole load at once.
        /// </summary>
        public void EmptySuddenly()
        {
            SetLoadPercentage(0f);
        }
    }
}
