namespace TellaDor.Services
{
    /// <summary>
    /// The deformable terrains' operations, and the manager of the scenery's cargo.
    /// </summary>
    public interface IDeformableTerrainsOperationsService : IService
    {
        ISceneryCargoManager GetCargoManager();
    }
}
