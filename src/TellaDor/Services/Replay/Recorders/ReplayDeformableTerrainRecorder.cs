namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the heights of the deformable terrains; the tree has no compression of terrain heights, and the terrain service's ApplyReplayMessageDataToTerrain throws, so it finds nothing to record.
    /// </summary>
    public class ReplayDeformableTerrainRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.DEFORMABLE_TERRAIN_RECORDER;
    }
}
