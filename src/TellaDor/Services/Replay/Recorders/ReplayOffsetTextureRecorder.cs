namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the texture offsets of a vehicle's parts; no component of the tree keeps a texture offset, so it finds nothing to record.
    /// </summary>
    public class ReplayOffsetTextureRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.OFFSET_TEXTURE_RECORDER;

        public override bool ShouldAddRecorder()
        {
            return false;
        }

        protected override void Init()
        {
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return false;
        }

        protected override void DoRecord()
        {
        }
    }
}
