// Stand-in for the vehicle physics package's GroundMaterialHit: the physic material a wheel touches.
namespace VehiclePhysics
{
    public struct GroundMaterialHit
    {
        public UnityEngine.PhysicMaterial physicMaterial;
    }
}
