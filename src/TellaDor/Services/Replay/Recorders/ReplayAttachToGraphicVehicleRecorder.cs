using TellaDor.Services.Registry;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records an object attached to a vehicle's graphic vehicle: the recorded vehicle it hangs
    /// from (its instance id) and its pose on it, whenever that changes.
    /// </summary>
    public class ReplayAttachToGraphicVehicleRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.ATTACH_TO_GRAPHICVEHICLE;

        private RegistrableIdentity vehicle;

        public override bool ShouldAddRecorder()
        {
            return GetComponent<AttachToVehicleGraphicSync>() != null && transform.parent != null &&
                   transform.parent.GetComponentInParent<RegistrableIdentity>() != null;
        }

        protected override void Init()
        {
            vehicle = transform.parent.GetComponentInParent<RegistrableIdentity>();
        }

        protected override void WriteDefaultData()
        {
            Writer.Write(vehicle.InstanceID);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.HasMoved(transform) || FirstFrame;
        }

        protected override void DoRecord()
        {
            new ReplayTransformData(vehicle.transform.InverseTransformPoint(transform.position),
                (UnityEngine.Quaternion.Inverse(vehicle.transform.rotation) * transform.rotation).eulerAngles).Write(Writer);
        }
    }
}
