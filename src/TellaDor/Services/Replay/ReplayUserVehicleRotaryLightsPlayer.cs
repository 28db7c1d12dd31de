/*
 * Plays back whether a vehicle's rotary lights rotate. The default data supplies the vehicle's
 * InstanceID, and each frame's recorded bool is pushed to the "Rotate" parameter of the vehicle's
 * Animator. On the first Play, the rotating lights from this object's VehicleLightsDescriptor are
 * moved under the vehicle's light containers. The vehicle and Animator are looked up through
 * ISceneReplayService, whose dictionary lookup throws for an unknown id, so the vehicle must
 * already be spawned when Play runs.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayUserVehicleRotaryLightsPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        [Inject] private ISceneReplayService replayService;

        private VehicleLightsDescriptor vehicleLightsDescriptor;
        private int vehicleId;
        private bool placedLights;
        private Animator _animator;
        private GameObject vehicle;

        public override void InitPlayer()
        {
            vehicleLightsDescriptor = GetComponent<VehicleLightsDescriptor>();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            // Reads the InstanceID the recorder wrote in DefaultData; this ID keys the vehicle in
            // the replay service.
            vehicleId = reader.ReadInt32();
        }

        protected override void DoDestroy()
        {
        }

        public override void Play(int index)
        {
            // Light placement happens once, on the first Play.
            if (!placedLights) PositioningRotaryLights();

            // The vehicle and its Animator are fetched when no vehicle is cached yet. If the
            // vehicle has no Animator in its children, _animator stays null and later Plays skip
            // the update.
            if (ObjectUtil.IsNull(vehicle))
            {
                vehicle = replayService.GetReplayObjectById(vehicleId);
                _animator = vehicle.GetComponentInChildren<Animator>();
            }

            // Gets the recorded sample for this frame index from RecordData.
            ReplayBoolData currentStatus = RecordData.Get(index);

            if (_animator != null) SetLocalAnimator(_animator.GetLayerIndex("RotativeLight"), currentStatus);
        }

        private void SetLocalAnimator(int layer, ReplayBoolData currentStatus)
        {
            _animator.SetBool("Rotate", currentStatus.Status);
        }

        private void PositioningRotaryLights()
        {
            // The flag is set before any lookup, so the move is attempted only once, even when the
            // vehicle has no SelectionRotatingLightContainerDescriptor.
            placedLights = true;
            GameObject vehicle = replayService.GetReplayObjectById(vehicleId);

            SelectionRotatingLightContainerDescriptor selectionRotatingLightContainerDescriptor =
                vehicle.GetComponent<SelectionRotatingLightContainerDescriptor>();

            if (ObjectUtil.IsNotNull(selectionRotatingLightContainerDescriptor))
            {
                // The loop runs over the container count, so RotatingLights needs at least that
                // many entries. Light i goes to container i with zero local position and identity
                // rotation.
                for (int i = 0;
                    i < selectionRotatingLightContainerDescriptor.selectionRotatingLightContainers.Count;
                    i++)
                {
                    vehicleLightsDescriptor.RotatingLights[i].transform.SetParent(
                        selectionRotatingLightContainerDescriptor
                            .selectionRotatingLightContainers[i]);
                    vehicleLightsDescriptor.RotatingLights[i].transform.localPosition = Vector3.zero;
                    vehicleLightsDescriptor.RotatingLights[i].transform.localRotation = Quaternion.identity;
                }
            }
        }
    }
}
