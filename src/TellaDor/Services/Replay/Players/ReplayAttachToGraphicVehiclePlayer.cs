/*
 * Reads the recorded vehicle's instance id, resolves it to the replayed vehicle once spawned
 * objects exist, parents this object to it, then each sample restores the pose stored relative to
 * that vehicle; LoadDefaultData must run before FinishInitialization, and that before Play.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Hangs the object from the replayed vehicle it was attached to and keeps it at its
    /// recorded pose on it.
    /// </summary>
    public class ReplayAttachToGraphicVehiclePlayer : ReplayBasePlayer<ReplayTransformData>
    {
        [Inject] private ISceneReplayService replayService;

        private int vehicleId;
        private Transform vehicle;

        public override void LoadDefaultData(BinaryReader reader)
        {
            vehicleId = reader.ReadInt32();
        }

        public override void FinishInitialization()
        {
            vehicle = replayService.GetReplayObjectById(vehicleId).transform;
            // Passing true keeps the current world pose while reparenting.
            transform.SetParent(vehicle, true);
        }

        public override void Play(int index)
        {
            if (vehicle == null || !RecordData.TryGet(index, out var data) || data == null) return;
            // The position was stored in the vehicle's local space, so TransformPoint maps it back
            // to world space.
            transform.position = vehicle.TransformPoint(data.Position);
            // The stored Euler angles are the rotation relative to the vehicle, so multiplying by
            // the vehicle's rotation gives the world rotation again.
            transform.rotation = vehicle.rotation * Quaternion.Euler(data.Rotation);
        }

        protected override void DoDestroy()
        {
        }
    }
}
