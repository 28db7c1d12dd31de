using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The scene components that the environment service creates.
    /// </summary>
    public interface IEnvironmentComponents
    {
        event Action OnReady;
        bool IsReady { get; }
        void Initialize(Transform transform);
        IDeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }
        void SetGraphicVehicle(GameObject vehicle);
    }
}
