namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the deformable terrains' soil particles; no replay sample holds the particles' data (ParticlesData), so it finds nothing to record.
    /// </summary>
    public class ReplayDeformableTerrainParticlesnRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.EXTENSIBLE_PARTICLES;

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
