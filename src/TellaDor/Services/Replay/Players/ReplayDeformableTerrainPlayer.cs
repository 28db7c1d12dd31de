using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the heights of the deformable terrains; the tree has no compression of terrain heights, and the terrain service's ApplyReplayMessageDataToTerrain throws, so it has nothing to write back.
    /// </summary>
    public class ReplayDeformableTerrainPlayer : ReplayBasePlayer<ReplayMultipleArrayIntData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
