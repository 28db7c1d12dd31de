namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the deformable terrains' soil particles; no replay sample holds the particles' data (ParticlesData), so it finds nothing to record.
    /// </summary>
    public class ReplayDeformableTerrainParticlesnRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.EXTENSIBLE_PARTICLES;
    }
}
