// Stand-in for agxModel.WindAndWaterController of the native physics library: no wind or water forces (engine stand-in).
namespace agxModel
{
    public class WindAndWaterController
    {
        public bool setEnableAerodynamics(agxCollide.Geometry geometry, bool enable) => true;

        public bool setEnableAerodynamics(agxSDK.LinkedStructure linkedStructure, bool enable) => true;
    }
}
