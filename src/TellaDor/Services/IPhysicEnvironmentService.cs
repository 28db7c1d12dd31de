using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The physical side of the environment: ground grip by weather and tyre pressure, and the wind.
    /// </summary>
    public interface IPhysicEnvironmentService : ISceneService, IInitializeInScene
    {
        void SetWindDirection(PhysicEnvironmentService.WindDirection direction);
        string GetMenuKeyWindDirection(PhysicEnvironmentService.WindDirection direction);
        event Action<PhysicEnvironmentService.WindDirection> OnChangeWindDirection;
        void UpdatePhysicMaterialWithPressureTire(string type);
    }
}
