using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the deformable terrains' soil particles; no replay sample holds the particles' data (ParticlesData), so it has nothing to write back.
    /// </summary>
    public class ReplayDeformableTerrainParticlesPlayer : ReplayBasePlayer<ReplayEmptyData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
