namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the texture offsets of a vehicle's parts; no component of the tree keeps a texture offset, so it finds nothing to record.
    /// </summary>
    public class ReplayOffsetTextureRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.OFFSET_TEXTURE_RECORDER;
    }
}
