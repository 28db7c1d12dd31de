namespace TellaDor.Services
{
    /// <summary>
    /// Applies the scene's vegetation draw distances and densities to its vegetation systems, and
    /// keeps the cameras they render vegetation for.
    /// </summary>
    public interface IVegetationService : IService
    {
        void UpdateVegetationDistances(float vegetationDistance, float treeDistance, float billboardDistance);
        void UpdateVegetationDensity(float treeDensity, float plantDensity, float grassDensity);
        void AddCamera(UnityEngine.Camera camera);
        void RemoveCamera(UnityEngine.Camera camera);
    }
}
