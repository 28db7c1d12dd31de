// Stand-in for the vehicle physics package's half of GroundMaterialManagerBase: the lookup each manager implements.
namespace VehiclePhysics
{
    public abstract partial class GroundMaterialManagerBase
    {
        public abstract GroundMaterial GetGroundMaterial(VehicleBase vehicle, GroundMaterialHit groundHit);
    }
}
