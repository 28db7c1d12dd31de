namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the skin a vehicle wears; VehicleMeshDescriptor.Skin names the skins, but nothing holds the one a vehicle wears, so it finds nothing to record.
    /// </summary>
    public class ReplayVehicleSkinRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.VEHICLE_SKIN_RECORDER;
    }
}
