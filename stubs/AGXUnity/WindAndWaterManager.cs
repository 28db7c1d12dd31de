// Stand-in for AGXUnity.WindAndWaterManager (physics package stand-in).
namespace AGXUnity
{
    public class WindAndWaterManager : UniqueGameObject<WindAndWaterManager>
    {
        public agxModel.WindAndWaterController Native { get; } = new agxModel.WindAndWaterController();
    }
}
