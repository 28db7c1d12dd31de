using System;
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's speed control device (cruise control or speed limiter): its modes and the
    /// states of the selected mode. Choosing a mode preselects it; setting it takes the current
    /// speed (at least the minimum) as the target and activates it; cancelling, or braking under
    /// cruise control, returns it to preselected and resuming activates it again. While active
    /// it drives the physics controller's speed control, and it tells the data bus its target
    /// speed and whether the driver is pushing past the limit.
    /// </summary>
    public class SpeedControlDevice : MonoBehaviour, ISpeedControlDevice, IVehiclePhysicsReliant
    {
        public enum Mode
        {
            None,
            SpeedLimiter,
            CruiseControl
        }

        public enum Status
        {
            Deactive,
            Preselected,
            Active
        }

        public float minSpeedInKmH = 30f;
        public float stepInKmH = 5f;

        [InjectOptional] private IDataBusService dataBus = null;
        private VPVehicleController controller;

        public event Action OnModeChanged;
        public event Action OnStatusChanged;

        public Mode CurrentMode { get; private set; }
        public Status CurrentStatus { get; private set; }
        public float TargetSpeedInKmH { get; private set; }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            controller = vehiclebase as VPVehicleController;
        }

        public void SelectMode(Mode mode)
        {
            if (mode == CurrentMode) return;
            CurrentMode = mode;
            OnModeChanged?.Invoke();
            SetStatus(mode == Mode.None ? Status.Deactive : Status.Preselected);
        }

        public void Set()
        {
            if (CurrentMode == Mode.None) return;
            TargetSpeedInKmH = Mathf.Max(minSpeedInKmH, controller.speed * 3.6f);
            SetStatus(Status.Active);
        }

        public void Resume()
        {
            if (CurrentStatus == Status.Preselected && TargetSpeedInKmH > 0f) SetStatus(Status.Active);
        }

        public void Cancel()
        {
            if (CurrentStatus == Status.Active) SetStatus(Status.Preselected);
        }

        public void ChangeTarget(int steps)
        {
            if (CurrentStatus == Status.Active) TargetSpeedInKmH = Mathf.Max(minSpeedInKmH, TargetSpeedInKmH + steps * stepInKmH);
        }

        private void SetStatus(Status status)
        {
            if (status == CurrentStatus) return;
            CurrentStatus = status;
            OnStatusChanged?.Invoke();
        }

        private void FixedUpdate()
        {
            if (controller == null) return;
            int[] input = controller.data.Get(Channel.Input);
            if (CurrentMode == Mode.CruiseControl && input[InputData.Brake] > 0) Cancel();
            bool active = CurrentStatus == Status.Active;
            controller.speedControl.speedLimiter = active && CurrentMode == Mode.SpeedLimiter;
            controller.speedControl.cruiseControl = active && CurrentMode == Mode.CruiseControl;
            controller.speedControl.speedLimit = controller.speedControl.cruiseSpeed = TargetSpeedInKmH / 3.6f;
            if (dataBus == null) return;
            dataBus.Write(DataBusKey.TargetSpeedInKmH, TargetSpeedInKmH);
            dataBus.Write(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, controller.speedControl.speedLimiter && input[InputData.Throttle] > 0 && controller.speed >= controller.speedControl.speedLimit - 0.1f);
        }
    }
}
