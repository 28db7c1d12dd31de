namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the heights of the deformable terrains; the tree has no compression of terrain heights, and the terrain service's ApplyReplayMessageDataToTerrain throws, so it finds nothing to record.
    /// </summary>
    public class ReplayDeformableTerrainRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.DEFORMABLE_TERRAIN_RECORDER;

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
