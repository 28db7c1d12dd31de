using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A bridge that carries the environment to a part of the scene (sky, light, shadows...).
    /// </summary>
    public interface IEnvironmentBridgeManager
    {
        event Action OnBridgeReady;
        bool IsBridgeReady { get; }
        void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride, Transform transform);
        void Apply(EnvironmentConfigurationParams environmentConfigurationOverride);
        void Apply(EnvironmentParams.TDaytime daytime);
        void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity);
        void SetActive(bool isOn);
        void Dispose();
    }
}
