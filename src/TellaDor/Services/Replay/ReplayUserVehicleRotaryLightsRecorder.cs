/*
 * Records whether a vehicle's rotary lights rotate by sampling the "Rotate" bool on an Animator.
 * Recording waits until IVehicleLightsController reports ready. DefaultData then writes the
 * vehicle's InstanceID, locates the animator and sets Status to Ready. After that, HasToRecord
 * samples the current value and asks for a write only on a change or on the first frame, and
 * DoRecord writes that value as one bool.
 */
using UnityEngine;
using Zenject;
using System.Linq;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayUserVehicleRotaryLightsRecorder : ReplayBaseRecorder
    {
        [Inject] private IVehicleLightsController _vehicleLights;
        public override RecorderID ID => RecorderID.USERVEHICLE_ROTARYLIGHTS;

        private VehicleLightsDescriptor _vehicleLightsDescriptor;
        private Animator _animator;
        private ReplayBoolData data;
        private ReplayBoolData currentData;

        protected override void Init()
        {
            // _animator is still null here, so CurrentStatus makes both data and currentData start
            // as false.
            Status = RecordStatus.NotReady;

            _vehicleLightsDescriptor = GetComponent<VehicleLightsDescriptor>();
            data = CurrentStatus();
            currentData = CurrentStatus();

            // If the lights are not ready yet, DefaultData runs later from the OnReady handler,
            // which unsubscribes itself first.
            if (_vehicleLights.IsReady) DefaultData();
            else _vehicleLights.OnReady += OnVehicleLightsReady;
        }

        private ReplayBoolData CurrentStatus()
        {
            if (ObjectUtil.IsNull(_animator)) return new ReplayBoolData(false);
            return new ReplayBoolData(_animator.GetBool("Rotate"));
        }

        private void OnVehicleLightsReady()
        {
            _vehicleLights.OnReady -= OnVehicleLightsReady;
            DefaultData();
        }

        private void DefaultData()
        {
            // This ID is the recorder's default data; the player reads it back with ReadInt32 in
            // LoadDefaultData.
            int id = _vehicleLightsDescriptor.Vehicle.GetComponent<RegistrableIdentity>().InstanceID;
            Writer.Write(id);

            _animator = _vehicleLightsDescriptor.Vehicle.gameObject.GetComponentInChildren<Animator>();
            // When no Animator is found in the vehicle's children, the recorder uses the animator
            // held by the vehicle's RotaryLightsAnimationSync component.
            if (ObjectUtil.IsNull(_animator))
            {
                _animator = _vehicleLightsDescriptor.Vehicle.gameObject.GetComponent<RotaryLightsAnimationSync>()
                    .RotaryLightAnimator;
            }

            Status = RecordStatus.Ready;
        }


        /// <summary>
        /// Empty because the ID is already written in DefaultData.
        /// </summary>
        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            // currentData was just sampled by HasToRecord, and storing it here makes it the
            // reference value for the next comparison.
            data = currentData;
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            currentData = CurrentStatus();
            // Compares the last written value with a fresh sample; FirstFrame forces the first
            // write even when the value has not changed.
            return !data.Status.Equals(currentData.Status) || FirstFrame;
        }

        public override bool ShouldAddRecorder()
        {
            // The recorder applies only to objects with a VehicleLightsDescriptor that holds at
            // least one rotating light.
            return ObjectUtil.IsNotNull(GetComponent<VehicleLightsDescriptor>()) &&
                   GetComponent<VehicleLightsDescriptor>().RotatingLights.Any();
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // Replaces the base Rate after the base defaults are applied.
            Rate = 8;
        }
    }
}
