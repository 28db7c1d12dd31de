using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The scene's deformable snow surfaces.
    /// </summary>
    public interface IDeformableSurfaceEnvironment : IEnvironmentEvent
    {
        void SetReplayVehicle(GameObject vehicle);
        ThicknessSnowMode ThicknessSnowDefault { get; }
    }
}
